/*
 * Drives a user registration screen whose bound view model is obtained from
 * RegistroViewModel.GetInstance. BtnRegistro_Clicked checks connectivity, then validation through
 * the view model, then the required fields. It builds a Usuario, looks up an id with
 * UserValidateWebPago and sends a RegistroRequest through the view model. A nonzero Celular in the
 * response clears the form and makes CodigoPage the new root. Any other response adds the NIC as a
 * favorite and sets its alias. IsRunning is set to true once the connectivity check passes and set
 * back to false on every return path the handler takes.
 */
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.ViewModel;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroPage : ContentPage
    {
        /// <summary>
        /// Taken from GetInstance rather than constructed here, and also used as the
        /// BindingContext, so form state such as FechaNacimiento is read from and cleared on this
        /// object.
        /// </summary>
        RegistroViewModel registroVM;
        MessagingService messagingService;
        ApiService apiService;
        NavigationService navigationService;
        public RegistroPage()
        {
            InitializeComponent();
            messagingService = new MessagingService();
            registroVM = RegistroViewModel.GetInstance();
            apiService = new ApiService();
            navigationService = new NavigationService();

            // Set before BindingContext is assigned, so bindings read true when they first attach.
            registroVM.AceptaTerminosYCondiciones = true;
            BindingContext = registroVM;

            lblTerminosCondiciones.Html = "<span style=\"color: black\">Acepto los " + "</span>" + "<a href=\"\">Términos y condiciones</a>";

            // Off iOS the navigation bar is hidden entirely; on iOS the bar stays but shows an
            // empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async void BtnRegistro_Clicked(object sender, EventArgs e)
        {
            // Checked before IsRunning is raised, so an offline tap never shows the busy state.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await messagingService.ShowMessage("Conectividad", "Verifique su conexión a internet para realizar el registro.");
                registroVM.IsRunning = false;
                return;
            }
            registroVM.IsRunning = true;
            // Stays 0 when no document type is selected, and 0 is what ValidarEntradas2 receives
            // in that case.
            int tipoDoc = 0;
            if (TipoDocumento.SelectedItem != null)
            {
                TipoDocumento tipoDocumento = (TipoDocumento)TipoDocumento.SelectedItem;
                tipoDoc = tipoDocumento.Value;
            }
            if (!await registroVM.ValidarEntradas2(tipoDoc, NumeroDocumento.Text, AceptTerminos.IsToggled))
            {
                registroVM.IsRunning = false;
                return;
            }
            // Returns without a message when NIC or the cell number is empty.
            if (string.IsNullOrEmpty(NIC.Text) || string.IsNullOrEmpty(NumeroCelular.Text)) { registroVM.IsRunning = false; return; }

            // ValidarEntradas2 has already checked that both are whole numbers.
            var NIC_long = Convert.ToInt64(NIC.Text);
            var celular = Convert.ToInt64(NumeroCelular.Text);
            string[] NombreApellido = new string[] { };
            // Needs at least two space-separated parts. For example, "Ana María López" splits into
            // ["Ana","María","López"]. Consecutive spaces produce empty entries that still count
            // toward the length.
            if (!string.IsNullOrEmpty(Nombre.Text) && Nombre.Text.Trim().Split(' ').Length >= 2)
            {
                NombreApellido = Nombre.Text.Trim().Split(' ');
            }
            else
            {
                await DisplayAlert("Error", "Debe ingresar el nombre y apellido separado por un espacio.", "Ok");
                registroVM.IsRunning = false; return;
            }

            if (string.IsNullOrEmpty(registroVM.FechaNacimiento))
            {
                await DisplayAlert("Error", "Debe ingresar la fecha de nacimiento.", "Ok");
                registroVM.IsRunning = false; return;
            }

            string apellidoTotal = "";
            // Starts at index 1 and prefixes each part with a space, so ["Ana","María","López"]
            // yields " María López" with a leading space.
            for (int i = 1; i < NombreApellido.Length; i++)
            {
                apellidoTotal = apellidoTotal + " " + NombreApellido[i];
            }
            Usuario user = new Usuario
            {
                AceptaTerminosYCondiciones = true,
                PQRPorMediosElectronicos = false,
                CorreoElectronico = CorreoElectronico.Text.Trim(),
                NIC = NIC_long,
                NombreUsuario = NombreApellido[0],
                ApellidoUsuario = apellidoTotal,
                NumeroCelular = celular,
                TipoDocumento = tipoDoc,
                NumeroDocumento = NumeroDocumento.Text
            };

            registroVM.UsuarioLocal = user;
            // The returned string is used twice: it is parsed into IdUsuarioDnn and passed
            // unchanged to RegistroUsuario.
            var idDNN = await apiService.UserValidateWebPago(user.CorreoElectronico);
            // A result of "1" is handled like a connection failure and ends the registration.
            if (idDNN == "1")
            {
                await messagingService.ShowMessage("Conectividad", "Verifique su conexión a internet para realizar el registro.");
                registroVM.IsRunning = false;
                return;
            }
            // Any result that is not an integer becomes 0.
            user.IdUsuarioDnn = int.TryParse(idDNN, out int idUsuarioDnn) ? idUsuarioDnn : 0;

            // ContactName joins the two names with no separator and relies on the surname's
            // leading space, e.g. "Ana" + " María López" gives "Ana María López".
            RegistroRequest registroRequest = new RegistroRequest
            {
                ContactName = user.NombreUsuario + user.ApellidoUsuario,
                Email = user.CorreoElectronico,
                CellphoneNumber = user.NumeroCelular.ToString(),
                numPoliza = user.NIC.ToString(),
                IdentificationNumber = user.NumeroDocumento,
                IdentificationType = user.TipoDocumento.ToString(),
                MailAgree = true,
                returnUrl = "/login",
                LegalTerms = App.AceptaTermino,
                DigitalCopy = App.AceptaTermino,
                PQRPorMediosElectronicos = user.PQRPorMediosElectronicos,
                ContactLastname = "",
                dt_FechaNacimiento = RegistroViewModel.GetInstance().FechaNacimiento
            };
            var response = await registroVM.RegistroUsuario(idDNN, registroRequest);
            // A null response ends the attempt here without any message from this page.
            if (response == null) { registroVM.IsRunning = false; return; }
            // Fields are cleared before the root is swapped. Assigning MainPage replaces the whole
            // navigation stack, so this page cannot be returned to with back navigation.
            if (response.Celular != 0)
            {
                registroVM.IsRunning = false;
                CleanFields();
                Application.Current.MainPage = new NavigationPage(new CodigoPage());
                DependencyService.Get<IFirebaseIIDService>().RefrescarTokenPushNotification();

            }
            else
            {
                // The NIC is added as a favorite first, and then its alias is set to "SIN ALIAS"
                // for the same policy and email.
                FavoriteRequest request = new FavoriteRequest()
                {
                    CorreoElectronico = user.CorreoElectronico,
                    IdUsuarioDnn = user.IdUsuarioDnn,
                    Nic = user.NIC.ToString(),
                    SuscribePoliza = false
                };
                await apiService.AddFavoriteNic(request);
                #region EditAlias Request
                EditAliasRequest editAliasRequest = new EditAliasRequest
                {
                    poliza = user.NIC.ToString(),
                    email = user.CorreoElectronico,
                    alias = "SIN ALIAS"
                };
                #endregion
                await apiService.EditFavoriteNic(editAliasRequest);
                // Reached only after both favorite calls finish, so the busy state covers both
                // requests.
                registroVM.IsRunning = false;
            }
        }

        /// <summary>
        /// Besides the entry texts, this resets the view model's birth date and its selected flag.
        /// That state lives on the shared view model, not on this page.
        /// </summary>
        private void CleanFields()
        {
            CorreoElectronico.Text = string.Empty;
            NIC.Text = string.Empty;
            NumeroCelular.Text = string.Empty;
            Nombre.Text = string.Empty;
            NumeroDocumento.Text = string.Empty;
            registroVM.FechaNacimiento = null;
            registroVM.FechaNacimientoSelected = false;
        }

        private void OnTapGestureRecognizerTappedFacebook(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlFacebook));
        }

        private void OnTapGestureRecognizerTappedTwitter(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlTwitter));
        }

        private async void InfoNombre_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert("Nombre y apellido", "Ingrese su nombre y apellido en este campo, serán requeridos por la aplicación para el registro.", "Aceptar");
        }

        private async void PQRLabel_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("Texto por definir."));
        }

        /// <summary>
        /// The hint label shows only while no document type is selected.
        /// </summary>
        private void TipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TipoDocumento.SelectedItem != null)
            {
                LabelTipoDocumento.IsVisible = false;
                return;
            }
            LabelTipoDocumento.IsVisible = true;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new TerminosPage());
        }

        private void FechaNacimiento_Tapped(object sender, EventArgs e)
        {
            // The registration handler reads the birth date from registroVM.FechaNacimiento, not
            // from a control on this page.
            PopupNavigation.Instance.PushAsync(new FechaInputPopUp());
        }
    }
}
