using Android.Content;
using Android.Locations;
using SelteVex.Droid;
using SelteVex.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(PermisoGPS))]
namespace SelteVex.Droid
{
    public class PermisoGPS : IPermisoGPS
    {
        /// <summary>
        /// True when the GPS location provider is on. Otherwise the system's location settings are
        /// opened for the user to switch it on, and false is returned (callers then show their
        /// "es necesario activar el GPS" message).
        /// </summary>
        public bool ActivarGPS()
        {
            var context = Android.App.Application.Context;
            var locationManager = (LocationManager)context.GetSystemService(Context.LocationService);
            if (locationManager != null && locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                return true;
            }

            var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            // Started from the application context, so it needs a task of its own.
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
            return false;
        }
    }
}
