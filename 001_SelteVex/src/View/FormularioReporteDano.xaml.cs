/*
 * Code-behind for the damage report form. It fills a shared form view model held on MainViewModel,
 * seeding it from App-level values when the page is built. Picker and entry handlers then copy the
 * user's choices into that view model. A picker entry whose Nic is "0" reveals a free-text field
 * instead of filling a value. When the policy entry loses focus, the number is checked and may be
 * swapped for a new one, with the old one shown beside it. Back navigation pops the page and marks
 * it as closing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteVex.Helpers;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using System.Linq;
using SelteVex.Model;
using SelteVex.ViewModel;
using SelteVex.Enum;
using Rg.Plugins.Popup.Services;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormularioReporteDano : ContentPage
    {
        private bool loaded;
        public SelteVex.ViewModel.FormularioReporteDanosViewModel Vm;
        public FileData filedata;
        /// <summary>
        /// Set to true by the back button and by OnDisappearing when this page is leaving the top
        /// of the stack.
        /// </summary>
        public bool _canClose;

        public FormularioReporteDano()
        {
            InitializeComponent();
            txtReferenciaAnterior.IsVisible = false;
            lblReferenciaAnterior.IsVisible = false;
            // The view model is created only when MainViewModel holds none, so one already there
            // is reused together with the values it carries.
            if (MainViewModel.GetInstance().FormularioReporteDanos == null)
            {
                MainViewModel.GetInstance().FormularioReporteDanos = new SelteVex.ViewModel.FormularioReporteDanosViewModel();
            }
            Vm = MainViewModel.GetInstance().FormularioReporteDanos;
            Vm.NumeroContacto = App.NumeroCelular;
            ctPoliza.IsVisible = false;
            ctDirrecion.IsVisible = false;
            // Llegando del reporte por póliza o dirección, el formulario trae esa póliza, su
            // dirección y el alcance del daño (una sola vez).
            if (!string.IsNullOrEmpty(App.NicReporte))
            {
                Vm.Poliza = App.NicReporte;
                Vm.Dirrecion = App.DireccionReporte;
                // Any OrigenDano other than the SECTOR name, null included, maps to "Predio".
                Vm.UbicacionDano = App.OrigenDano == OrigenDano.SECTOR.ToString() ? "Sector" : "Predio";
                ctPoliza.IsVisible = ctDirrecion.IsVisible = true;
                // Clearing NicReporte makes the next page instance skip this seeding.
                App.NicReporte = null;
            }
            // Other platforms hide the navigation bar; iOS keeps it with a blank title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        public void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            var data = picker.SelectedIndex;
            // -1 means nothing is selected, and indexing ItemsSource with it would throw.
            if (data != -1)
            {
                var causa = (string)picker.ItemsSource[data];
                // An empty item leaves the previous TipoDano in place.
                if (!string.IsNullOrEmpty(causa))
                {
                    Vm.TipoDano = causa;
                }
            }

        }

        public void OnSelectedIndexChangedHijas(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            var causa = (Causa)picker.SelectedItem;
        }

        void OnTapGestureRecognizerTappedFacebook(object sender, EventArgs e)
        {

            Device.OpenUri(new Uri(AppConfiguration.urlFacebook));
        }

        void OnTapGestureRecognizerTappedTwitter(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlTwitter));
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page is popped only through
        /// ShowExitDialog.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.ShowExitDialog();
            return _canClose = true;
        }

        async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // An empty stack means the page was already taken off it: it is closing too.
            if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                _canClose = true;
            }

            base.OnDisappearing();
        }

        private async void EditorPopup(object sender, EventArgs e)
        {
            // ComentEditorPopup works as a flag against repeated taps. It is false while PushAsync
            // runs and becomes true again once the popup has been pushed, not when it closes.
            if (Vm.ComentEditorPopup)
            {
                Vm.ComentEditorPopup = false;
                var actionCategoryPopup = new DescDanoEditorPopupFormularioReporteDanoPage(Vm);
                await PopupNavigation.Instance.PushAsync(actionCategoryPopup);
                Vm.ComentEditorPopup = true;
            }
        }

        private void SelectedPoliza(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            var response = (ResponseFavorites2)picker.SelectedItem;
            if (response != null)
            {
                // The "0" entry means typing a policy by hand. The entry is shown empty, and
                // Vm.Poliza keeps its old value until something sets it.
                if (response.Nic == "0")
                {
                    ctPoliza.IsVisible = true;
                    ctPoliza.Text = string.Empty;
                }
                else
                {
                    ctPoliza.IsVisible = false;
                    Vm.Poliza = response.Nic;
                }
            }
            else
            {
                return;
            }
        }

        private void SelectedDirecPuntoRef(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            var response = (ResponseFavorites)picker.SelectedItem;
            if (response == null)
            {
                return;
            }

            // A typed address has no saved policy, so the policy picker and Vm.Poliza are cleared
            // too.
            if (response.Nic == "0")
            {
                ctDirrecion.IsVisible = true;
                ctDirrecion.Text = string.Empty;
                PikPolizas.SelectedIndex = -1;
                Vm.Poliza = string.Empty;
            }
            else
            {
                ctDirrecion.IsVisible = false;
                Vm.Dirrecion = response.Direccion;
                // The policy picker is moved to the same position as the chosen address.
                PikPolizas.SelectedIndex = picker.SelectedIndex;
            }
        }

        void Entry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // The address entry takes no focus: the cursor is reset and focus dropped at once.
            ctDirrecion.CursorPosition = 0;
            ctDirrecion.Unfocus();
        }

        private async void ctPoliza_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (!e.IsFocused)
                {
                    var polizaAs400 = ctPoliza.Text;
                    // A true result means the typed number is a previous reference. For example,
                    // if the user types A and getPolizaAquacis returns B, the entry shows B and
                    // txtReferenciaAnterior shows A.
                    var valInt = await Vm.validarPolizaAs400(ctPoliza.Text);
                    if (valInt)
                    {
                        var getNewPoliza = await Vm.getPolizaAquacis(ctPoliza.Text);
                        lblReferenciaAnterior.IsVisible = true;
                        txtReferenciaAnterior.IsVisible = true;
                        // The popup is shown before the entry text changes, using the returned
                        // number.
                        Vm.ShowPopupCambioPolizaPQR(getNewPoliza);
                        ctPoliza.Text = getNewPoliza;
                        txtReferenciaAnterior.Text = polizaAs400;
                    }
                    else
                    {
                        // The text is left as typed; only the previous-reference fields are
                        // hidden.
                        ctPoliza.Text = ctPoliza.Text;
                        txtReferenciaAnterior.IsVisible = false;
                        lblReferenciaAnterior.IsVisible = false;
                    }
                }
            }
            catch (Exception)
            {
                // A failure in either call shows this alert, and the fields stay as they were when
                // it failed.
                await DisplayAlert("Validar Póliza", "No fue posible validar la póliza. Verifique su conexión a internet.", "Ok");
            }

        }
    }

    #region adicionales

    /// <summary>
    /// Pairs a radio option's title with whether it is selected.
    /// </summary>
    public class RadioButtonViewModel
    {
        public string Title { get; set; }
        public bool Selected { get; set; }
    }

    #endregion
}
