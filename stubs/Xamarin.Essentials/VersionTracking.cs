// Stand-in for Xamarin.Essentials.VersionTracking (not served here as a working build): only the
// members this app calls. The launches are kept in versiontracking.json in the data folder.
namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string ClaveLanzado = "lanzado";

        static readonly bool primerLanzamiento;

        // As the real one, the first use in a run decides for the whole run and records the launch.
        static VersionTracking()
        {
            var almacen = new AlmacenJson("versiontracking.json");
            primerLanzamiento = !almacen.Contiene(ClaveLanzado);
            if (primerLanzamiento)
                almacen.Guardar(ClaveLanzado, true);
        }

        /// <summary>True in the first run of the app on this data folder.</summary>
        public static bool IsFirstLaunchEver => primerLanzamiento;
    }
}
