/*
 * Shows a map with a slide-up list of addresses for a sector report. Tapping an address copies its
 * NIC and address into shared App fields, marks the damage origin as SECTOR and asks the view
 * model to validate the NIC. Tapping the header slides the list panel between half the page height
 * and a collapsed position that shows only the label. Each time the page appears, the panel resets
 * to half height and the map centers on a quick device position fix.
 */
using SelteVex.Enum;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DireccionSectorReporte : ContentPage
    {
        private FincaViewModel fvm;

        public DireccionSectorReporte()
        {
            InitializeComponent();
            // The view model gets the map control, so it can work on the map directly as well as
            // through bindings.
            fvm = new FincaViewModel(this.MainMap);
            BindingContext = fvm;

            ListaDirecciones.ItemTapped += (object sender, ItemTappedEventArgs e) =>
            {
                var seleccionado = (Model.Finca)e.Item;
                if (seleccionado != null)
                {
                    // The App fields are set before ValidarNIC runs, so they already hold the
                    // tapped address's values when validation starts.
                    App.NicReporte = seleccionado.nic;
                    App.OrigenDano = OrigenDano.SECTOR.ToString();
                    App.DireccionReporte = seleccionado.direccion;
                    fvm.ValidarNIC(seleccionado.nic);
                }
            };

            // Only iOS keeps its navigation bar, with an empty title; other platforms hide the
            // bar.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        private async void Handle_Tapped(object sender, System.EventArgs e)
        {
            var viewHeight = Main.Height;
            var listOpenYPosition = viewHeight / 2;
            var labelHeight = lblDirEncontradas.Height;
            var listClosedYPosition = viewHeight - labelHeight;

            // For example, with Height 800 and a 40 label, open is 400 and closed is 760. A panel
            // at 400 or higher slides down to 760, and any lower one slides up to 400.
            if (body.TranslationY <= listOpenYPosition)
            {
                await body.TranslateTo(0, listClosedYPosition, 250, Easing.SinIn);
            }
            else
            {
                await body.TranslateTo(0, listOpenYPosition, 250, Easing.SinInOut);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The first OnAppearing comes before the first layout, while main.Height is still -1:
            // the panel gets its starting place once the page has its size.
            if (body.TranslationY <= 0)
                body.TranslationY = main.Height / 2;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // This reset means a panel that was collapsed reopens when the user returns to the
            // page.
            body.TranslationY = main.Height / 2;

            var locator = Plugin.Geolocator.CrossGeolocator.Current;

            Plugin.Geolocator.Abstractions.Position posicion = new Plugin.Geolocator.Abstractions.Position();

            // iOS gets 1000 ms and other platforms 500 ms. Errors are swallowed, so a timeout or
            // denied permission leaves posicion default-constructed and the map centers on that.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    posicion = await locator.GetPositionAsync(System.TimeSpan.FromMilliseconds(1000));
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                try
                {
                    posicion = await locator.GetPositionAsync(System.TimeSpan.FromMilliseconds(500));
                }
                catch (System.Exception)
                {
                }
            }

            var lat = posicion.Latitude;
            var lng = posicion.Longitude;
            var current = new Position(lat, lng);
            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(current.Latitude, current.Longitude), Distance.FromMeters(500)));
        }
    }
}
