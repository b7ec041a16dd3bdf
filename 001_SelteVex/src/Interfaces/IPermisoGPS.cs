/*
 * Contract for activating GPS, returning a boolean result.
 */
namespace SelteVex.Interfaces
{
    public interface IPermisoGPS
    {
        bool ActivarGPS();
    }
}
