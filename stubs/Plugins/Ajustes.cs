// Stand-in helper for the plugin packages not served here: reads the device settings that the
// stand-ins answer from (environment variables with plain defaults).
using System;
using System.IO;
using System.Linq;

namespace Plugins
{
    internal static class Ajustes
    {
        internal static readonly string[] ExtensionesFoto = { ".jpg", ".jpeg", ".png" };
        internal static readonly string[] ExtensionesVideo = { ".mp4", ".3gp", ".mov" };

        /// <summary>The variable's value, or the default when it is not set.</summary>
        internal static string Leer(string variable, string porDefecto)
        {
            return Environment.GetEnvironmentVariable(variable) ?? porDefecto;
        }

        /// <summary>SELTEVEX_MEDIA: the folder that plays the phone's gallery and camera (default ./media).</summary>
        internal static string CarpetaMedios => Path.GetFullPath(Leer("SELTEVEX_MEDIA", "./media"));

        /// <summary>SELTEVEX_DATA: the app's own storage folder (default ./data).</summary>
        internal static string CarpetaDatos => Path.GetFullPath(Leer("SELTEVEX_DATA", "./data"));

        /// <summary>Files of the media folder, by name; with extensions given, only those (any case).</summary>
        internal static string[] ArchivosMedios(params string[] extensiones)
        {
            var carpeta = CarpetaMedios;
            if (!Directory.Exists(carpeta))
                return new string[0];
            return Directory.GetFiles(carpeta)
                .Where(f => extensiones.Length == 0 || extensiones.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal)
                .ToArray();
        }
    }
}
