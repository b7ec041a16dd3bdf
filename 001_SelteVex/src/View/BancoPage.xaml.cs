/*
 * Hosts the bank's payment page in a web view and watches each navigation. When the bank redirects
 * to the confirmation route, it asks the API for the payment status and flags an approved payment
 * on the app. It then returns the user two pages back.
 */
using System;
using System.Linq;
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BancoPage : ContentPage
    {
        ApiService apiService = null;
        BancoViewModel bvm = null;
        public BancoPage(PagoResponse pagoRes)
        {
            InitializeComponent();

            bvm = new BancoViewModel();

            BindingContext = bvm;

            PaginaBanco.Source = pagoRes.BankUrl;

            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                this.Title = string.Empty;
            }

            apiService = new ApiService();
        }

        private async void PaginaBanco_Navigating(object sender, WebNavigatingEventArgs e)
        {
            string url = e.Url;

            bvm.IsRunning = true;

            // Only the confirmation redirect triggers the status check. Other navigations just
            // toggle the busy indicator.
            if (url.Contains("/Confirmacion-Pago#/"))
            {
                PagoConfirmRequest pagoConfirm = new PagoConfirmRequest { ReferenciaPago = App.ReferenciaPago, Contrato = AppConfiguration.CONTRATO_JALVETEC };

                var respuestaPago = await apiService.ConfirmarPago(pagoConfirm);

                // Only the exact status "APROBADA" counts as paid. A null response or any other
                // status shows a toast instead.
                if (respuestaPago != null && respuestaPago.PaymentStatus == "APROBADA")
                {
                    await apiService.EnviarIndicadorPagoDesdeApp(respuestaPago.Transaccion.cd_Ticket, respuestaPago.Transaccion.ds_ConceptoGeneral);
                    App.PagoRealizado = true;
                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert(respuestaPago == null ? "No fue posible consultar el estado del pago." : "Su pago se encuentra en estado " + respuestaPago.PaymentStatus + ".");
                }
                // Removing the page just below the top and then popping moves back two pages. This
                // needs at least two pages on the stack.
                App.Navigator.Navigation.RemovePage(App.Navigator.Navigation.NavigationStack[App.Navigator.Navigation.NavigationStack.Count - 2]);
                bvm.IsRunning = false;
                await App.Navigator.Navigation.PopAsync();
            }
            bvm.IsRunning = false;
        }
    }
}
