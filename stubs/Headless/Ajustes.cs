// Stand-in for the phone's own settings (its install, store, GPS switch): environment variables
// with plain defaults, read each time so a test can change them (README lists them).
using System;
using System.IO;

namespace SelteVex.Headless
{
    public static class Ajustes
    {
        public const string ServidorPorDefecto = "http://127.0.0.1:5080/";

        /// <summary>Azurite's development account on 127.0.0.1.</summary>
        public const string AzurePorDefecto =
            "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=http://127.0.0.1:10000/devstoreaccount1;";

        /// <summary>The variable's value, or the default when it is unset or empty.</summary>
        public static string Leer(string variable, string porDefecto)
        {
            var valor = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrWhiteSpace(valor) ? porDefecto : valor.Trim();
        }

        /// <summary>SELTEVEX_SERVER_URL: the server stand-in (default http://127.0.0.1:5080/).</summary>
        public static string Servidor => Leer("SELTEVEX_SERVER_URL", ServidorPorDefecto);

        /// <summary>SELTEVEX_AZURE: the blob storage connection string (default azurite on 127.0.0.1).</summary>
        public static string Azure => Leer("SELTEVEX_AZURE", AzurePorDefecto);

        /// <summary>SELTEVEX_DATA: the app's data folder (default ./data).</summary>
        public static string Datos => Path.GetFullPath(Leer("SELTEVEX_DATA", "./data"));

        /// <summary>SELTEVEX_APP_VERSION: the installed version name (default 1.0).</summary>
        public static string VersionApp => Leer("SELTEVEX_APP_VERSION", "1.0");

        /// <summary>SELTEVEX_STORE_VERSION: the store's version (unset: none known).</summary>
        public static string VersionTienda => Leer("SELTEVEX_STORE_VERSION", null);

        /// <summary>SELTEVEX_GPS_ON: whether the phone's location is switched on (default true).</summary>
        public static bool GpsEncendido => Si(Leer("SELTEVEX_GPS_ON", "true"));

        static bool Si(string valor)
        {
            switch (valor.ToLowerInvariant())
            {
                case "1": case "true": case "yes": case "on": case "si": case "sí":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>A version such as "1.2" or "1.10.1", compared part by part (a bare "2" is "2.0"); null when it is not one.</summary>
        public static Version Numero(string version)
        {
            return version != null && Version.TryParse(version.Contains(".") ? version : version + ".0", out var v) ? v : null;
        }
    }
}
