/*
 * Shows a payment menu bound to a PagaFacturaMenuViewModel and, when an item is tapped, pushes
 * either the invoice list or the payment history page. Each of these pages is kept in a field and
 * pushed again on later taps unless its _canClose flag is set, in which case a new instance
 * replaces it.
 */
using System;
using SelteVex.ViewModel;
using SelteVex.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagaFacturaMenuPage : ContentPage
    {
        ListadoFacturas listadoFacturas;
        HistorialPagoPage historialPago;
        public PagaFacturaMenuPage()
        {
            InitializeComponent();
            PagaFacturaMenuViewModel context = new PagaFacturaMenuViewModel();
            this.BindingContext = context;
            // Non-iOS platforms hide the navigation bar; on iOS the bar stays and only the title
            // is cleared.
            if (Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        async void MenuItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Items are matched on their texto value, so any item other than "Mis facturas" opens
            // the payment history page.
            if (((ReporteDanoMenuItem)e.Item).texto == "Mis facturas")
            {
                if (listadoFacturas == null)
                {
                    listadoFacturas = new ListadoFacturas();
                }

                // A kept page with _canClose set is replaced, so the push shows a new instance
                // instead of the old one.
                if (listadoFacturas._canClose)
                {
                    listadoFacturas = new ListadoFacturas();
                }

                await Navigation.PushAsync(listadoFacturas);
            }
            else
            {
                if (historialPago == null)
                {
                    historialPago = new HistorialPagoPage();
                }

                if (historialPago._canClose)
                {
                    historialPago = new HistorialPagoPage();
                }

                await Navigation.PushAsync(historialPago);
            }

        }

        protected override bool OnBackButtonPressed()
        {
            if (App.ContadorMenuHamburguesa > 1)
            {
                // The pop is not awaited, and returning true marks the back press as handled so
                // the default back action does not also run.
                Navigation.PopToRootAsync();
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
