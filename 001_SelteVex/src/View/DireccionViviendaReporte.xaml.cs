/*
 * Shows a map and a list of properties for reporting damage at a home. The constructor builds the
 * view model around the page's map and makes it the binding context. Tapping a list item records
 * its NIC, the home origin and its address on App, then hands the NIC to the view model for
 * checking. A tap on the panel slides it between half the page height and near the bottom. Each
 * time the page appears, the panel is reset and the map is centred on the device's position.
 */
using System;
using SelteVex.CustomRenderers;
using SelteVex.ViewModel;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DireccionViviendaReporte : ContentPage
    {
        FincaViewModel fvm;
        public DireccionViviendaReporte()
        {
            InitializeComponent();

            // The view model is given the map control, so InitializeComponent has to run first or
            // MainMap would still be null.
            fvm = new FincaViewModel(MainMap);

            BindingContext = fvm;

            // The navigation bar is hidden on every platform except iOS, where it stays but shows
            // an empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty ;
            }
        }

        

        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast throws if the tapped item is not a Finca.
            var item = (SelteVex.Model.Finca)e.Item;

            // These App values are set before ValidarNIC runs, so they are already in place when
            // it runs.
            App.NicReporte = item.nic;
            App.OrigenDano = Enum.OrigenDano.VIVIENDA.ToString();
            App.DireccionReporte = item.direccion;

            fvm.ValidarNIC(item.nic); 
        }

        async void Handle_Tapped(object sender, EventArgs e)
        {
            var rootH = Main.Height;
            var bodyH = body.Height;

            // Panel toggle: with Main.Height 800 and a 40-high label, a panel at 400 or above
            // slides to 760, leaving only the label in view; otherwise it returns to 400.
            if (body.TranslationY <= Main.Height / 2)
            {
                await body.TranslateTo(0, (Main.Height - (lblDirEncontradas.Height)), 250, Easing.SinIn);
            }
            else
            {
                await body.TranslateTo(0, (Main.Height / 2), 250, Easing.SinInOut);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The first OnAppearing comes before the first layout, while main.Height is still -1:
            // the panel gets its starting place once the page has its size.
            if (body.TranslationY <= 0)
                body.TranslationY = (main.Height / 2);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Before the first layout this gives -1 / 2 = -0.5, which OnSizeAllocated then
            // replaces because it is not above zero.
            body.TranslationY = (main.Height / 2);

            var locator = CrossGeolocator.Current;
            Plugin.Geolocator.Abstractions.Position position = new Plugin.Geolocator.Abstractions.Position();

            // A location failure is caught on every platform; the default position from above is
            // then used to centre the map.
            try
            {
                // Waits at most five seconds for a fix.
                position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(5000));
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }

            var pos1 = new Xamarin.Forms.Maps.Position(position.Latitude, position.Longitude);

            // Shows a 500-metre radius around the position.
            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(pos1.Latitude, pos1.Longitude), Distance.FromMeters(500)));
        }

    }
}
