/*
 * Handles the verification-code screen: validating the entered code, requesting a new one, and
 * opening social links. On a successful validation it fetches a missing user id and saves it to
 * the local user record, then switches to the main page. Requesting a code starts a countdown on
 * the request button. During the countdown, BtnSolicitarSw stays false, so the validate handler
 * does not re-enable that button early.
 */
using SelteVex.Services;
using SelteVex.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodigoPage : ContentPage
    {
        private CodigoViewModel codigoVM;
        private NavigationService navigationService;
        private ApiService apiService;

        string strSms = "Solicitar código nuevamente";

        bool BtnSolicitarSw = true;

        public CodigoPage()
        {
            this.InitializeComponent();
            codigoVM = new CodigoViewModel();
            navigationService = new NavigationService();
            apiService = new ApiService();

            BindingContext = codigoVM;

            // When both values equal these literals, the code field is prefilled with
            // App.CodigoSecondStep.
            if (App.NIC == "000000" && App.NumeroDocumento == "0000000000")
            {
                ctCodigo.Text = App.CodigoSecondStep;
            }
        }
        public async void BtnValidar_ClickedAsync(object sender, EventArgs e)
        {
            BtnValidar.IsEnabled = false;
            BtnSolicitar.IsEnabled = false;

            codigoVM.IsRunning = true;
            await codigoVM.ValidarCodigo();

            if (codigoVM.Validado)
            {
                // The id is only fetched when no positive id is already known.
                if (App.IdUsuarioDnn <= 0)
                {
                    App.IdUsuarioDnn = await apiService.GetUsuarioDnn(App.CorreoElectronico);
                    // The stored user keeps the id for the next start (App.ReadLocalUserInfo).
                    var usuario = new DataBaseService().GetUsuario();
                    usuario.IdUsuarioDnn = App.IdUsuarioDnn;
                    new DataBase.DataAccess().Update(usuario);
                }
                navigationService.SetMainPage();
            }

            // The validate button is always re-enabled, whatever the result.
            BtnValidar.IsEnabled = true;

            // While the countdown is running, the request button stays disabled; the timer
            // re-enables it at the end.
            if (BtnSolicitarSw)
            {
                BtnSolicitar.IsEnabled = true;
            }
        }
        public async void BtnSolicitar_Clicked(object sender, EventArgs e)
        {
            BtnSolicitar.IsEnabled = false;
            // The request is not awaited, so the countdown starts at once.
            codigoVM.SolicitarCodigo();
            await TiempoRegresivoSms();
        }
        private void OnTapGestureRecognizerTappedFacebook(object sender, System.EventArgs e)
        {
            var uri = new Uri(AppConfiguration.urlFacebook);
            Device.OpenUri(uri);
        }
        private void OnTapGestureRecognizerTappedTwitter(object sender, System.EventArgs e)
        {
            var uri = new Uri(AppConfiguration.urlTwitter);
            Device.OpenUri(uri);
        }
        /// <summary>
        /// Returns as soon as the timer is scheduled; the ticks run afterwards. SecondsElapsed
        /// stays 0, so the test really counts MaxSeconds down: the label shows (30) through (0)
        /// over 31 ticks, and the next tick (MaxSeconds = -1) ends it.
        /// </summary>
        public async Task TiempoRegresivoSms()
        {
            // Initialize a variable. This is captured in the closure below.
            int SecondsElapsed = 0;
            int MaxSeconds = 30;

            string strNew;
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                if(SecondsElapsed <= MaxSeconds)
                {
                    strNew = strSms + " (" + MaxSeconds + ")";
                    BtnSolicitar.Text = strNew;
                    MaxSeconds--;
                    BtnSolicitarSw = false;
                    //returning true means to repeat. Returning false will stop the timer
                    return true;
                }
                else
                {
                    // Restores the plain label and clears the lock that the validate handler
                    // checks.
                    BtnSolicitar.Text = strSms;
                    BtnSolicitar.IsEnabled = true;
                    BtnSolicitarSw = true;                    

                    return false;
                }               
            });
        }
    }
}
