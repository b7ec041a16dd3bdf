/*
 * Shows a list of service points and returns a tapped point's coordinates to the map page that
 * opened it, then pops back to that page.
 */
using SelteVex.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosAtencionListaPage : ContentPage
    {
        PuntosAtencionPage puntosAtencionPage;
        public PuntosAtencionListaPage()
        {
            InitializeComponent();
        }

        public PuntosAtencionListaPage(object page, object viewmodel)
        {
            InitializeComponent();
            // The type is matched by its exact full name, so a subclass of the view model also
            // leaves BindingContext and puntosAtencionPage unset.
            if (viewmodel.GetType().ToString() == "SelteVex.ViewModel.PuntosAtencionViewModel")
            {
                BindingContext = viewmodel as PuntosAtencionViewModel;
                puntosAtencionPage = page as PuntosAtencionPage;
            }

            // Hides the navigation bar on non-iOS platforms; iOS keeps the bar but gets an empty
            // title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }
        private void ListaDirecciones_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // This relies on the two-argument constructor having stored the opening page, and it
            // writes the position to that page before popping.
            var item = (Model.CoordenadaResponse)e.Item;
            puntosAtencionPage.PosicionActual = new Xamarin.Forms.Maps.Position(item.latitud, item.longitud);
            Navigation.PopAsync();
        }

        private void BtnRegresar(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
