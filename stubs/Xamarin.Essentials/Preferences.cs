// Stand-in for Xamarin.Essentials.Preferences (not served here as a working build): only the
// overloads this app calls. Kept in preferences.json in the data folder.
namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly AlmacenJson almacen = new AlmacenJson("preferences.json");

        public static string Get(string key, string defaultValue) => almacen.Obtener(key, defaultValue);

        public static bool Get(string key, bool defaultValue) => almacen.Obtener(key, defaultValue);

        public static int Get(string key, int defaultValue) => almacen.Obtener(key, defaultValue);

        public static void Set(string key, string value) => almacen.Guardar(key, value);

        public static void Set(string key, bool value) => almacen.Guardar(key, value);

        public static void Set(string key, int value) => almacen.Guardar(key, value);
    }
}
