/*
 * Shows a list of coordinate entries and, when one is tapped, sets that position on the page that
 * opened this one before popping back. The caller page and its view model arrive as plain objects
 * and are wired in only when the view model's runtime type name matches.
 */
using SelteVex.Model;
using SelteVex.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosPagoListarPage : ContentPage
    {
        PuntosPagoYAtencionPage puntosPagoYAtencionPage;

        public PuntosPagoListarPage(Object page, Object viewmodel)
        {
            this.InitializeComponent();

            // A full type-name string match means a subclass of this view model would not be wired
            // in.
            if (viewmodel.GetType().ToString() == "SelteVex.ViewModel.PuntosPagoYAtencionViewModel")
            {
                var puntosPagoYAtencionViewModel = viewmodel as PuntosPagoYAtencionViewModel;
                BindingContext = puntosPagoYAtencionViewModel;
                this.titleSelec.Text = puntosPagoYAtencionViewModel.titleSelec;
                puntosPagoYAtencionPage = page as PuntosPagoYAtencionPage;
            }

            if (Device.RuntimePlatform != Device.iOS)
                NavigationPage.SetHasNavigationBar(this, false);
            else
                this.Title = string.Empty;
        }

        private async void ListaDireccionesBusqueda_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var place = (CoordenadaResponse)e.Item;

            // The new position is set on the opening page before the pop, so it is already in
            // place when that page reappears.
            puntosPagoYAtencionPage.PosicionActual = new Position(place.latitud, place.longitud);

            await Navigation.PopAsync();
        }

        private async void BtnRegresar(object sender, EventArgs e)
        {
            // The back button pops through the app-wide navigator, while an item tap uses this
            // page's own Navigation.
            await App.Navigator.PopAsync();
        }
    }
}
