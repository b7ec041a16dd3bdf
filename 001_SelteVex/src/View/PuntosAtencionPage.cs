/*
 * A Xamarin.Forms page that shows service points on a map and recentres it on the device location,
 * a chosen point or a search result. The view model is built around MainMap and holds
 * ListPuntosPagosAtencion, which feeds both the search list and the pins. The same view model
 * instance is handed to the filter and list pages this page pushes, so those pages work on the
 * same data. Each time the page appears, it either centres on PosicionActual once and resets it,
 * or asks the geolocator for the current position.
 */
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteVex.CustomRenderers;
using SelteVex.Converters;
using SelteVex.Model;
using SelteVex.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;
using Plugin.Geolocator;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosAtencionPage : ContentPage
    {
        /// <summary>
        /// Created with MainMap in the constructor and passed unchanged to the filter and list
        /// pages, so all of them share one list of points.
        /// </summary>
        private PuntosAtencionViewModel ppavm;
        /// <summary>
        /// Read only in OnAppearing: a value with both coordinates nonzero is used once, then
        /// cleared to (0,0). A point lying exactly on the equator or the prime meridian therefore
        /// counts as unset.
        /// </summary>
        public Position PosicionActual;
        public bool _canClose;

        public PuntosAtencionPage()
        {
            InitializeComponent();

            ppavm = new PuntosAtencionViewModel(MainMap);
            this.BindingContext = ppavm;

            // Device.RuntimePlatform is compared as a string. On iOS only the title is blanked; on
            // every other platform the navigation bar is hidden.
            if (Device.RuntimePlatform == "iOS")
                this.Title = string.Empty;
            else
                NavigationPage.SetHasNavigationBar(this, false);
        }

        private void LoadPinsToMap()
        {
            MainMap.CustomPins = new List<CustomPin>();

            foreach (var item in ppavm.ListPuntosPagosAtencion)
            {
                CustomPin pin = new CustomPin
                {
                    Address = item.direccion,
                    Id = item.centro,
                    Position = new Position(Convert.ToDouble(item.latitud), Convert.ToDouble(item.longitud)),
                    Url = item.horario,
                    Type = PinType.Place,
                    Label = item.CentroCiudad,
                    EsPuntoPago = item.cd_PuntoPago
                };

                MainMap.Pins.Add(pin);
                MainMap.CustomPins.Add(pin);
            }
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the search text shows the whole, unfiltered list again.
            if (String.IsNullOrEmpty(e.NewTextValue))
            {
                ListaDireccionesBusqueda.ItemsSource = ppavm.ListPuntosPagosAtencion;
                ListaDireccionesBusqueda.IsVisible = true;
            }
            else
            {

                // This is a case-insensitive substring match on centro, so "nor" matches "Norte".
                // The query is evaluated again below to decide whether the list is visible, and
                // the list is hidden when nothing matches.
                ListaDireccionesBusqueda.ItemsSource = ppavm.ListPuntosPagosAtencion.Where(x => x.centro.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0);

                if (ppavm.ListPuntosPagosAtencion.Where(x => x.centro.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0).ToList().Count() == 0)
                    ListaDireccionesBusqueda.IsVisible = false;
                else
                    ListaDireccionesBusqueda.IsVisible = true;
            }

        }

        public async void Handle_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Waits at most 500 ms for a fix, then centres the map on it with a 500 m radius. Unlike
        /// OnAppearing, it does not catch a cancelled request.
        /// </summary>
        public async void Handle_Tapped()
        {
            var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromMilliseconds(500));
            Position position2 = new Position(position.Latitude, position.Longitude);
            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(position2.Latitude, position2.Longitude), Distance.FromMeters(500)));

        }

        protected override bool OnBackButtonPressed()
        {
            // When the counter is above 1, the page pops itself through ShowExitDialog and returns
            // true, so the default back handling is skipped.
            if (App.ContadorMenuHamburguesa > 1)
            {
                ShowExitDialog();
                return _canClose = true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }

        }

        public void PositionOnMap(object sender, EventArgs e)
        {
            ppavm.PositionOnMap(sender, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The first OnAppearing comes before the first layout, while main.Height is still -1:
            // the panel gets its starting place once the page has its size.
            if (PanelList.TranslationY <= 0)
                PanelList.TranslationY = main.Height / 2;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // PanelList starts pushed down by half the height of "main"; before the first layout
            // pass that height is still -1, and OnSizeAllocated places the panel then.
            PanelList.TranslationY = main.Height / 2;
            try
            {
                if (PosicionActual.Latitude != 0 && PosicionActual.Longitude != 0)
                {
                    MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(PosicionActual.Latitude, PosicionActual.Longitude), Distance.FromMeters(500)));
                    PosicionActual = new Position(0, 0);
                }
                else
                {
                    var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromMilliseconds(500));
                    Position position2 = new Position(position.Latitude, position.Longitude);
                    MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(position2.Latitude, position2.Longitude), Distance.FromMeters(500)));
                }
            }
            catch (TaskCanceledException)
            {
                // ignored
            }

        }

        private void ListaDirecciones_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            CoordenadaResponse current = (CoordenadaResponse)e.Item;

            // Tapping an item in the main list recentres the map but leaves the list in place.
            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(current.latitud, current.longitud), Distance.FromMeters(500)));

        }

        private void ListaDireccionesBusqueda_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            CoordenadaResponse current = (CoordenadaResponse)e.Item;

            // The search results are hidden before the map moves, so they do not cover the chosen
            // point.
            ListaDireccionesBusqueda.IsVisible = false;

            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(current.latitud, current.longitud), Distance.FromMeters(500)));

        }

        private async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // If the stack is empty, the null-coalescing falls back to this page, so the check
            // passes and _canClose is still set.
            if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                _canClose = true;
            }
            base.OnDisappearing();
        }

        private async void PuntoAtencionFiltro(object sender, EventArgs e)
        {
            // The page passes itself along with the shared view model, so the pushed page can act
            // on this page and on the same data.
            await Navigation.PushAsync(new PuntosAtencionFiltrarPage(this, ppavm));
        }

        private async void PuntoAtencionLista(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PuntosAtencionListaPage(this, ppavm));
        }
    }
}
