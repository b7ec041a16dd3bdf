/*
 * Starts the app and picks its first screen, and holds app-wide state in static properties that
 * other pages read and write. The constructor shows a placeholder page; OnStart then starts crash
 * reporting, loads the stored user into the static fields, and checks whether an update is
 * required. A server-set minimum version above the installed one, or a device-side check, leads to
 * the update notice. Otherwise a validated user goes to the intro video, or straight to the
 * master-detail menu when the "OmitirVideo" preference is set, and everyone else goes to
 * registration. The class also holds menu, social-link and inbox event handlers and a network
 * probe.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteVex.View;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Interfaces;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using SelteVex.CustomRenderers;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using Xamarin.Essentials;

namespace SelteVex
{
    public partial class App : Application
    {
        /// <summary>
        /// MenuButtonClicked opens this page's side menu, so it must be assigned before that
        /// handler runs.
        /// </summary>
        public static MiEnergiMasterDetailPage Master { get; internal set; }
        public static string VideoRegistro { get; set; } = "VideoRegistro.mp4";
        public static string PolizasStr = "(Todas)";
        public static string Polizas = "Todas";
        public static string ExternalStorageDirectory { get; set; }
        /// <summary>
        /// TapGestureRecognizer_MessageTapped pushes the inbox onto this navigator, so it must be
        /// assigned first.
        /// </summary>
        public static NavigationPage Navigator { get; internal set; }
        /// <summary>
        /// Filled from the stored user by ReadLocalUserInfo; OnStart treats a non-empty value as a
        /// signed-in user.
        /// </summary>
        public static string NumeroCelular { get; set; }
        public static string TokenHubNotification { get; set; }
        public static string NIC { get; set; }
        //Variable para utilizar nic en cualquier request
        public static string NicReporte { get; set; }
        public static string OrigenDano { get; set; }
        public static string Nombre { get; set; }
        public static string CorreoElectronico { get; set; }
        public static bool AceptaTermino { get; internal set; }
        public static bool AceptaPQRMail { get; internal set; }
        public static string Ahorro { get; internal set; }
        public static int IdUsuarioDnn { get; internal set; }
        public static string CodigoSecondStep { get; internal set; }
        public static string DireccionReporte { get; set; }

        public static int ContadorMenuHamburguesa { get; set; }
        public Task<bool> AppActualizada { get; set; }
        public static string NumeroDocumento { get; set; }
        public static int TipoDocumento { get; set; }
        public static string DireccionNicAfectado { get; set; }
        public static ConsejoAhorro ConsejoAhorro { get; set; }
        public static string ReferenciaPago { get; set; }
        public static ResponseFavorites PolizaDefault { get; set; }
        public static ObservableCollection<ResponseFavorites> ListaFavoritos { get; set; }
        public static ObservableCollection<ResponseFavorites2> ListaFavoritos2 { get; set; }
        public static bool SwupdateListaFavoritos2 { get; set; }
        public static List<CustomPin> CustomPins { get; set; }
        public static List<TipoSolicitud> TipoSolicitudes { get; set; }
        public static List<TipoConcepto> ConceptoSolicitudes { get; set; }
        public static ObservableCollection<TipoIdentificacion> TipoDeIdentificacion { get; set; }
        public static ObservableCollection<EstadoDocumento> EstadosDocumento { get; set; }
        public static string Apellidos { get; internal set; }
        public static string VIDEO_CORTADO = string.Empty;
        public static string RUTA_ZIP_IOS = string.Empty;
        public static string AbsolutePath { get; set; }
        public static string DireccionSeleccionada { get; set; }
        public static Xamarin.Forms.Maps.Position PosicionDelFraude { get; set; }
        public static bool PagoRealizado = false;

        public static bool DialogFlag { get; set; }
        public static ObservableCollection<Item> HistorialPagos { get; set; }

        /// <summary>
        /// Local store that OnStart and ReadLocalUserInfo read the user and validation records
        /// from.
        /// </summary>
        private DataBaseService dataBaseService = new DataBaseService();
        /// <summary>
        /// Installed version name, set in OnStart before the server comparison.
        /// </summary>
        string currentNumberVersion = "";
        public App()
        {
            InitializeComponent();
            // Created here so it is ready before OnStart queries the minimum version.
            apiService = new ApiService();
            // Placeholder start page, wrapped so it can navigate; OnStart later replaces MainPage.
            MainPage = new NavigationPage(new MainPage());
        }
        private ApiService apiService;
        private MessagingService messagingService;

        /// <summary>
        /// As an override this returns void, so the framework does not wait for the awaited checks,
        /// and the placeholder page stays until they finish.
        /// </summary>
        protected async override void OnStart()
        {
            // Handle when your app starts
            AppCenter.Start(AppConfiguration.AppSecretConf, typeof(Crashes));

            messagingService = new MessagingService();
            // Must run before the branch below, which depends on NumeroCelular.
            ReadLocalUserInfo();
            // A new empty collection on every start.
            ListaFavoritos2 = new ObservableCollection<ResponseFavorites2>();

            //Confirma si es necesario que cambie de version
            var requiereActualizar = await DependencyService.Get<IVersionApp>().CompareVersion();

            string platform = Device.RuntimePlatform;
            //Obtener el número de versión actual del dispositivo
            currentNumberVersion = DependencyService.Get<IVersionApp>().GetVersion();
            //Determinar el tipo de actualización requerida
            bool update = await ValidateIfUserShouldUpdate(platform, currentNumberVersion);

            var j = MainPageSingleton.GetInstance();
            
            //Obtiene usuario
            var getUsuario = dataBaseService.GetValidarCodigo();
            if (update)
            {
                MainPage = new UpdateNoticePage();
            }
            else
            {
                // Reached only with a stored phone number and a stored validation record whose
                // code was verified (Validado equal to 1).
                if (!string.IsNullOrEmpty(NumeroCelular) && getUsuario != null && getUsuario.Validado == 1)
                {
                    if (requiereActualizar)
                    {
                        MainPage = new UpdateNoticePage();
                    }
                    else
                    {
                        // Defaults to false, so the intro video plays until the preference is set.
                        if (Preferences.Get("OmitirVideo",false))
                        {
                            Application.Current.MainPage = new MiEnergiMasterDetailPage();
                        }
                        else
                        {
                            MainPage = new VideoIntroPage();
                        }
                        
                    }
                    
                    
                }
                else
                {
                    var getLocalValidation = dataBaseService.GetValidarCodigo();
                    // A second stored record; this branch decides only on this one, not on
                    // getUsuario.
                    var CodigoValidacion = dataBaseService.GetCodigoValidacion();

                    if (getUsuario == null)
                    {
                        ValidarCodigo coseta = new ValidarCodigo();
                    }

                    if (CodigoValidacion == null)
                    {
                        MainPage = new RegistroPage();
                    }

                    // Any other case goes to registration: a missing record, or Validado of 0 or
                    // any value but 1.
                    if (CodigoValidacion != null && CodigoValidacion.Validado == 1)
                    {
                        if (requiereActualizar)
                        {
                            MainPage = new UpdateNoticePage();
                        }
                        else
                        {
                            if (Preferences.Get("OmitirVideo", false))
                            {
                                Application.Current.MainPage = new MiEnergiMasterDetailPage();
                            }
                            else
                            {
                                MainPage = new VideoIntroPage();
                            }
                            
                        }
                        
                       
                    }
                    else
                    {
                        MainPage = new RegistroPage();
                    }
                }
            }         
        }

        /// <summary>
        /// Gets the platform's minimum version parameter from the server and returns true only when
        /// the installed version is lower. For example, installed "1.9" against server "1.10" gives
        /// true. It returns false when the parameter is null or the platform is neither Android nor
        /// iOS. Parse or service failures propagate.
        /// </summary>
        private async Task<bool> ValidateIfUserShouldUpdate(string platform, string currentNumberVersion)
        {
            try
            {
                bool shouldUpdate = false;
                // Versions are compared part by part, whatever the culture: "1.10" is above "1.9",
                // and "1.2.3" is read.
                Version currentDeviceNumberVersion = LeerVersion(currentNumberVersion);
                //Evaluar si se trata o no de Android
                if (platform == "Android")
                {
                    // This service call may return null, which is handled below.
                    ParametroResponse AndroidAppNumberVersion = await apiService.GetParametrosNulleable(AppConfiguration.PARAM_AndroidAppNumberVersion);

                    //Se comprueba que la respuesta del servicio no sea nula
                    if (AndroidAppNumberVersion != null)
                    {
                        //Obtener el número de versión recomendado
                        Version recommendedNumberVersion = LeerVersion(AndroidAppNumberVersion.ds_Valor);

                        //Indica que si el usuario es menor que la versión solicitada este deberá actualizar
                        shouldUpdate = (currentDeviceNumberVersion < recommendedNumberVersion);
                    }
                    else
                    {
                        // Without a server value, no update is forced.
                        return false;
                    }
                }
                //Evaluar si se trata o no de iOS
                if (platform == "iOS")
                {
                    ParametroResponse iOSAppNumberVersion = await apiService.GetParametrosNulleable(AppConfiguration.PARAM_iOSAppNumberVersion);

                    if (iOSAppNumberVersion != null)
                    {
                        //Obtener el número de versión recomendado
                        Version recommendedNumberVersion = LeerVersion(iOSAppNumberVersion.ds_Valor);
                        //Indica que si el usuario es menor que la versión solicitada este deberá actualizar
                        shouldUpdate = (currentDeviceNumberVersion < recommendedNumberVersion);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Still false for any platform other than the two checked.
                return shouldUpdate;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so the exception reaches OnStart.
                throw;
            }
        }

        

        /// <summary>
        /// A version name such as "1.9", "1.10" or "1.2.3"; a bare number such as "2" reads as "2.0".
        /// </summary>
        private static Version LeerVersion(string version)
        {
            // Version.Parse needs at least two parts, so "2" becomes "2.0" and compares below
            // "2.1". A dotted but malformed value throws a FormatException, and a null value
            // throws before parsing.
            return Version.Parse(version.Contains(".") ? version : version + ".0");
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        private void ReadLocalUserInfo()
        {
            // The stored fields are copied only when a name is present; otherwise the static
            // fields keep their current values.
            Usuario usuario = dataBaseService.GetUsuario("");
            if (usuario.NombreUsuario != null)
            {
                // Stored as text because the static fields are strings.
                NumeroCelular = usuario.NumeroCelular.ToString();
                NIC = usuario.NIC.ToString();
                Nombre = usuario.NombreUsuario;
                Apellidos = usuario.ApellidoUsuario;
                CorreoElectronico = usuario.CorreoElectronico;
                IdUsuarioDnn = usuario.IdUsuarioDnn;
                NumeroDocumento = usuario.NumeroDocumento;
            }
        }

        //Llamar Master Detail para menu
        private void MenuButtonClicked(object sender, EventArgs e)
        {
            // Opens the flyout menu of the master-detail page.
            Master.IsPresented = true;
        }


        private void TapGestureRecognizer_FacebookTapped(object sender, EventArgs e)
        {
            // Hands the configured address to the system, which opens it outside the app; a
            // malformed address throws when the Uri is built.
            Device.OpenUri(new System.Uri(AppConfiguration.urlFacebook));
        }

        private void TapGestureRecognizer_TwitterTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new System.Uri(AppConfiguration.urlTwitter));
        }

        private void TapGestureRecognizer_InstagramTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new System.Uri(AppConfiguration.urlInstagram));
        }

        /// <summary>
        /// Returns true when a stream to the host opens, and false on any exception. The call
        /// blocks the calling thread until the request finishes or fails.
        /// </summary>
        public static bool CheckConnection(string huesped = "http://www.bing.com")
        {
            try
            {
                // The stream is disposed at once; only whether opening succeeded matters.
                using (var client = new WebClient())
                using (client.OpenRead(huesped))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        private async void TapGestureRecognizer_MessageTapped(object sender, EventArgs e)
        {
            // The inbox is pushed only when no instance is cached; this handler never clears the
            // cache, so later taps do nothing.
            if (MainPageSingleton.GetInstance()._InboxPage == null)
            {
                MainPageSingleton.GetInstance()._InboxPage = new InboxPage();
                await Navigator.PushAsync(MainPageSingleton.GetInstance()._InboxPage);
            }            
        }
    }
}
