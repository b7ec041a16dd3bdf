using SelteVex.Model;
using SelteVex.Services;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoFacturas : ContentPage
    {
        public bool ConvencionesVisibles;
        public double tamanoOriginal;
        public ListadoFacturasViewModel LFVM;
        private ApiService apiService;
        private string token = "";
        private string url = "";
        private bool controlFiltro = false;
        public bool _canClose = false;

        public ListadoFacturas()
        {
            InitializeComponent();
            apiService = new ApiService();
            LFVM = new ListadoFacturasViewModel();
            BindingContext = LFVM;
            EstadoDocumentoPicker.ItemsSource = App.EstadosDocumento;
            // This raises SelectedIndexChanged, which is ignored while controlFiltro is still
            // false.
            EstadoDocumentoPicker.SelectedIndex = 2; 
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        protected override async void OnAppearing()
        {
            // The flag is set only here, so the SelectedIndex assignment in the constructor does
            // not trigger filtering before the page appears.
            controlFiltro = true;
            base.OnAppearing();
            if (LFVM == null)
            {
                return;
            }

            if (!LFVM.IsRunning)
            {
                LFVM.IsRunning = true;
            }

            if (App.PagoRealizado)
            {
                 await PopupNavigation.Instance.PushAsync(new NotificacionPagoPopUp());
                // The flag is cleared after the popup is pushed, so the payment notice shows once
                // per payment.
                App.PagoRealizado = false;
            }
            LFVM.FiltrarFacturasPoliza();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (ConvencionesVisibles)
            {
                // Records the offset while the legend is still shown, before it slides back.
                tamanoOriginal = ConvencionesPanel.TranslationY;
                ConvencionesVisibles = false;
                textoConvenciones.Text = "Mostrar convenciones";
                await ConvencionesPanel.TranslateTo(0, 0,
                                                250, Easing.SinIn);
            }
            else
            {
                ConvencionesVisibles = true;
                textoConvenciones.Text = "Ocultar convenciones";
                // Slides the legend up by 90% of its height. Hiding it moves it back to a
                // TranslationY of 0.
                await ConvencionesPanel.TranslateTo(0, -ConvencionesPanel.Height * 0.9,
                                                250, Easing.SinIn);
            }
        }

        private void PickerEstadoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (controlFiltro)
            {
                LFVM.IsRunning = true;
                // A new status filter changes the result set, so paging restarts at the first
                // page.
                LFVM.Pagina = 1;
                LFVM.FiltrarFacturasPoliza();
            }
        }

        private void PickerRegistros_SelectedIndexChanged(object sender, EventArgs e)
        {
            LFVM.IsRunning = true;
            if (controlFiltro)
            {
                LFVM.Pagina = 1;
                LFVM.FiltrarFacturasPoliza();
            }
        }

        private async void VerDetalle_Tapped(object sender, EventArgs e)
        {
            //Saber si existe algun token para este email
            token = await apiService.UserValidateWebPago(App.CorreoElectronico);

            if (!string.IsNullOrEmpty(token))
            {
                // With a token, the portal is opened through the external login using the JWT.
                // Without one, the user's data is passed in the URL route.
                url = AppConfiguration.ApiHostMitevik + "DesktopModules/Gateway.AppMobileExterno/LoginExterno.aspx?tokenJWT=" + token;
            }
            else
            {
                url = AppConfiguration.ApiHostMitevik + "AppMobileExterno#/List/" + App.NIC + "//" + App.Nombre + "//" + App.CorreoElectronico + "/" + App.NumeroCelular + "//";
            }


            Device.OpenUri(new Uri(url));
            LFVM.IsRunning = false;
        }

        private void SwSeleccionarFactura(object sender, ToggledEventArgs e)
        {
            if (LFVM.Facturas.Where(f => f.Seleccionado).Count() >= 2)
            {
                btAgrupar.IsEnabled = true;
                btAgrupar.Opacity = 1;
            }
            else
            {
                btAgrupar.IsEnabled = false;
                btAgrupar.Opacity = 0.3;
            }
            // Ungrouping is enabled as soon as any selected bill is of type CAF.
            if (LFVM.Facturas.Where(f => f.Seleccionado && f.TipoDocumento == "CAF").Count() >= 1)
            {
                btDesagrupar.IsEnabled = true;
                btDesagrupar.Opacity = 1;
            }
            else
            {
                btDesagrupar.IsEnabled = false;
                btDesagrupar.Opacity = 0.3;
            }
            var facturasSelecionadas = LFVM.Facturas.Where(f => f.Seleccionado);
            var numberRegistros = facturasSelecionadas.Count();
            // The lambda reads element 0 of the selection only for items that are themselves
            // selected, so an empty selection never indexes the list. It counts the selected bills
            // that share the first one's Periodo and NIC.
            var numberPeriodosIguales = LFVM.Facturas.Where(f => f.Seleccionado && f.Periodo == facturasSelecionadas.ToList()[0].Periodo && f.NIC == facturasSelecionadas.ToList()[0].NIC).Count();
            // Grouping is allowed for exactly two selected bills with the same period and NIC when
            // one of them is of type MORA.
            if (numberPeriodosIguales == numberRegistros && numberPeriodosIguales == 2)
            {
                if(LFVM.Facturas.Where(f => f.Seleccionado && f.TipoDocumento == "MORA").Count()==1){
                    btAgrupar.IsEnabled = true;
                    btAgrupar.Opacity = 1;
                    return;
                }
            }
            // Otherwise grouping needs two or more selected bills, none of type MORA. This block
            // and the one above decide the final state of btAgrupar, overriding the first check.
            if (LFVM.Facturas.Where(f => f.Seleccionado).Count() >= 2)
            {
                if(LFVM.Facturas.Where(f => f.Seleccionado && f.TipoDocumento !="MORA").Count() == numberRegistros)
                {
                    btAgrupar.IsEnabled = true;
                    btAgrupar.Opacity = 1;
                    return;
                }
            }
            btAgrupar.IsEnabled = false;
            btAgrupar.Opacity = 0.3;
        }

        private async void BtSeleccionarPoliza(object sender, EventArgs e)
        {
            // The flag is cleared while the popup is pushed, so repeated taps cannot stack a
            // second popup.
            if(LFVM.IsVisibleSelecPoliz)
            {
                LFVM.IsVisibleSelecPoliz = false;
                await PopupNavigation.Instance.PushAsync(new SeleccionarPolizaPage(LFVM));
                LFVM.IsVisibleSelecPoliz = true;
            }
        }
        protected override bool OnBackButtonPressed()
        {
            ShowExitDialog();

            // Returning true consumes the hardware back press. The page is popped by
            // ShowExitDialog instead.
            return _canClose = true;
        }

        private async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }
        protected override void OnDisappearing()
        {
                    // The app-wide bill selection and policy filter are reset only when this page
                    // is still the top of the navigation stack.
                    if (Navigation.NavigationStack.Last() == this)
                    {
                        _canClose = true;
                        App.ListaFavoritos2.Clear();
                        App.Polizas = "Todas";
                        App.PolizasStr= "(Todas)";
                    }
                base.OnDisappearing();
        }
    }
}
