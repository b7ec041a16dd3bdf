// Stand-in for the Android MainActivity of SelteVex (002_SelteVexDroid): points the app's hosts at
// the stand-in services, registers the platform's implementations and loads the app.
using System;
using System.IO;
using SelteVex.Headless.Servicios;
using SelteVex.Interfaces;
using Xamarin.Forms;

namespace SelteVex.Headless
{
    public sealed partial class HeadlessHost
    {
        /// <summary>
        /// Starts SelteVex: AppConfiguration's hosts at <paramref name="serverUrl"/>, blob storage at
        /// SELTEVEX_AZURE, the data folder <paramref name="dataDir"/> (created if missing; also put
        /// in SELTEVEX_DATA for the other stand-ins), the platform services, <c>new App()</c> and
        /// SendStart, then runs posted work until the app is idle.
        /// </summary>
        public static HeadlessHost Start(string serverUrl, string dataDir, TextWriter output = null)
        {
            if (string.IsNullOrWhiteSpace(serverUrl))
                serverUrl = Ajustes.ServidorPorDefecto;
            if (!serverUrl.EndsWith("/"))
                serverUrl += "/";
            dataDir = Path.GetFullPath(string.IsNullOrWhiteSpace(dataDir) ? Ajustes.Datos : dataDir);
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("SELTEVEX_DATA", dataDir);

            AppConfiguration.ApiHost = serverUrl;
            AppConfiguration.ApiHostMitevik = serverUrl;
            AppConfiguration.ApiHostMitevikAQ = serverUrl;
            AppConfiguration.ApiHostMitevikFileUplaod = serverUrl;
            AppConfiguration.ApiHostPayRunWay = serverUrl;
            var azure = Ajustes.Azure;
            AppConfiguration.AZURE_STORAGE_CONNECTIONSTRING = azure;
            // The server stand-in serves the service points' photos.
            AppConfiguration.UrlContainerPuntosPagoAtencion = serverUrl + "centroatencion/";

            return Start(() =>
            {
                SelteVex.App.ExternalStorageDirectory = dataDir;
                return new SelteVex.App();
            }, output, RegistrarServicios, new[] { typeof(SelteVex.App).Assembly });
        }

        static void RegistrarServicios()
        {
            DependencyService.Register<IConfig, Config>();
            DependencyService.Register<IVersionApp, VersionApp>();
            DependencyService.Register<IMessage, MensajeToast>();
            DependencyService.Register<IPermisoGPS, PermisoGPS>();
            DependencyService.Register<IFirebaseIIDService, FirebaseIIDService>();
            DependencyService.Register<IBarcodeService, BarcodeService>();
        }
    }
}
