// Stand-in for SelteVex.Droid.PermisoGPS (IPermisoGPS): the phone's location switch is
// SELTEVEX_GPS_ON (default true); when it is off the location settings are opened, as on Android.
using SelteVex.Interfaces;

namespace SelteVex.Headless.Servicios
{
    public class PermisoGPS : IPermisoGPS
    {
        public bool ActivarGPS()
        {
            if (Ajustes.GpsEncendido)
                return true;
            HeadlessHost.Current?.Imprimir("OPEN android.settings.LOCATION_SOURCE_SETTINGS");
            return false;
        }
    }
}
