/*
 * Opens one of two location pages from a menu, but only after the device returns a GPS position
 * within 10 seconds; otherwise it shows a GPS-permission alert. Each child page is cached in a
 * field and reused, unless its _canClose flag is set, in which case a fresh page replaces it. The
 * back button returns to the navigation root when App.ContadorMenuHamburguesa exceeds 1.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using SelteVex.ViewModel;
using Plugin.Geolocator;
using SelteVex.Interfaces;
using SelteVex.Clases;

namespace SelteVex.View
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PuntosPagoYAtencionMenuPage : ContentPage
    {
        private PuntosPagoYAtencionPage listadoFacturas;
        private PuntosAtencionPage historialPago;

        public PuntosPagoYAtencionMenuPage()
        {
            InitializeComponent();
            this.BindingContext = new PuntoPagoYAtencionMenuViewModel();

            // Non-iOS platforms hide the navigation bar; iOS keeps it but with an empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        private async void MenuItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The position is discarded. The call only checks that a location can be obtained,
                // and a timeout or any failure falls into the catch.
                await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));

                // Any other text opens the attention page. A non-GenericMenuItem makes the cast
                // null and throws, which is also caught.
                if ((e.Item as GenericMenuItem).texto == "Puntos de pago")
                {
                    if (listadoFacturas == null)
                    {
                        listadoFacturas = new PuntosPagoYAtencionPage();
                    }

                    if (listadoFacturas._canClose)
                    {
                        listadoFacturas = new PuntosPagoYAtencionPage();
                    }

                    await this.Navigation.PushAsync(listadoFacturas);
                }
                else
                {
                    if (historialPago == null)
                    {
                        historialPago = new PuntosAtencionPage();
                    }

                    if (historialPago._canClose)
                    {
                        historialPago = new PuntosAtencionPage();
                    }

                    await this.Navigation.PushAsync(historialPago);
                }
            }
            catch (Exception ex)
            {
                var errorMsg = ex.Message;
                DependencyService.Get<IMessage>().LongAlert("Para acceder a los puntos de pago y atención es necesario otorgar los permisos del GPS de su teléfono.");
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press after popping to the root.
            if (App.ContadorMenuHamburguesa > 1)
            {
                this.Navigation.PopToRootAsync();
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

    }
}
