using SelteVex.CustomRenderers;
using SelteVex.Helpers;
using SelteVex.Model;
using SelteVex.ViewModel;
using CarouselView.FormsPlugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosPagoYAtencionPage : ContentPage
    {
        PuntosPagoYAtencionViewModel ppavm;
        public Position PosicionActual;
        MainViewModel mainViewModel;
        public bool _canClose;

        #region VARIABLES
        bool isFiltro = true;
        bool isListar = true;
        #endregion

        public PuntosPagoYAtencionPage()
        {
            InitializeComponent();

            mainViewModel = MainViewModel.GetInstance();
            ppavm = new PuntosPagoYAtencionViewModel(MainMap);
            this.BindingContext = ppavm;

            // Hide default page navigation bar
            if (Device.RuntimePlatform != Device.iOS)
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            else
                this.Title = string.Empty;
        }

        private void LoadPinsToMap()
        {
            // The pin list is replaced, but MainMap.Pins is only appended to, so calling this
            // twice leaves duplicate pins on the map.
            MainMap.CustomPins = new List<CustomPin>();
            foreach (var item in ppavm.ListPuntosPagosAtencion)
            {
                var pin = new CustomPin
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
            // An empty query resets the source to the full list but keeps the results hidden.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ListaDireccionesBusqueda.ItemsSource = ppavm.ListPuntosPagosAtencion;
                ListaDireccionesBusqueda.IsVisible = false;
            }
            else
            {
                // Case-insensitive substring match on centro; a null centro would throw here.
                ListaDireccionesBusqueda.ItemsSource = ppavm.ListPuntosPagosAtencion.Where(x => x.centro.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0);

                var results = ppavm.ListPuntosPagosAtencion.Where(x => x.centro.IndexOf(e.NewTextValue, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

                // The results list stays hidden when nothing matches, so an empty dropdown never
                // shows.
                if (results.Count() == 0)
                {
                    ListaDireccionesBusqueda.IsVisible = false;
                }
                else
                {
                    ListaDireccionesBusqueda.IsVisible = true;
                }
            }
        }

        public async void Handle_Tapped(object sender, EventArgs e)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            // Once the hamburger menu counter passes 1, back pops this page itself and reports the
            // press as handled.
            if (App.ContadorMenuHamburguesa > 1)
            {
                ShowExitDialog();
                return _canClose = true;
            }

            return base.OnBackButtonPressed();
        }

        public void PositionOnMap(object sender, EventArgs e)
        {
            ppavm.PositionOnMap(sender, e);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Starts the list panel pushed down by half the page height, e.g. 400 when the page is
            // 800 tall.
            PanelList.TranslationY = main.Height / 2;

            // Only task cancellation is caught here; any other exception from positioning escapes
            // this async void method.
            try
            {
                // A nonzero PosicionActual is a one-shot target set from outside; it is reset to
                // (0,0) after use so the next appearance falls back to the shared current
                // position.
                if (PosicionActual.Latitude != 0 && PosicionActual.Longitude != 0)
                {
                    MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                    new Position(PosicionActual.Latitude, PosicionActual.Longitude), Distance.FromMeters(500)));

                    PosicionActual = new Position(0, 0);
                }
                else
                {
                    var currenPositionGeo = mainViewModel.Posicion;
                    var position = new Position(currenPositionGeo.Latitude, currenPositionGeo.Longitude);

                    MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(position.Latitude, position.Longitude), Distance.FromMeters(500)));
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {

            }
        }

        private void ListaDirecciones_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (CoordenadaResponse)e.Item;

            // Tapped points are shown with a 500 m radius, the same zoom as the start view.
            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(item.latitud, item.longitud), Distance.FromMeters(500)));
        }

        private void ListaDireccionesBusqueda_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = (CoordenadaResponse)e.Item;

            // Hides the search dropdown before moving, so the map is not covered after a pick.
            ListaDireccionesBusqueda.IsVisible = false;

            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(item.latitud, item.longitud), Distance.FromMeters(500)));
        }

        private void TapGestureRecognizer_DaviviendaTapped(object sender, EventArgs e)
        {
            // Each network toggle uses opacity as its state: 1 means shown, 0.3 means hidden. The
            // string passed to RedrawPinsOnMap picks the network, and the flag says whether its
            // pins are drawn.
            if (ppavm.OpacidadDavivienda == 1)
            {
                ppavm.OpacidadDavivienda = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "6", false);
            }
            else
            {
                ppavm.OpacidadDavivienda = 1;
                ppavm.RedrawPinsOnMap(MainMap, "6", true);
            }
        }

        private void TapGestureRecognizer_BancolombiaTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadBancolombia == 1)
            {
                ppavm.OpacidadBancolombia = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "4", false);
            }
            else
            {
                ppavm.OpacidadBancolombia = 1;
                ppavm.RedrawPinsOnMap(MainMap, "4", true);
            }
        }

        private void TapGestureRecognizer_BalotoTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadBaloto == 1)
            {
                ppavm.OpacidadBaloto = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "3", false);
            }
            else
            {
                ppavm.OpacidadBaloto = 1;
                ppavm.RedrawPinsOnMap(MainMap, "3", true);
            }
        }

        private void TapGestureRecognizer_TodopagoTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadTodopago == 1)
            {
                ppavm.OpacidadTodopago = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "5", false);
            }
            else
            {
                ppavm.OpacidadTodopago = 1;
                ppavm.RedrawPinsOnMap(MainMap, "5", true);
            }
        }

        private void TapGestureRecognizer_EfectyTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadEfecty == 1)
            {
                ppavm.OpacidadEfecty = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "2", false);
            }
            else
            {
                ppavm.OpacidadEfecty = 1;
                ppavm.RedrawPinsOnMap(MainMap, "2", true);
            }
        }

        private void TapGestureRecognizer_SupergirosTapped(object sender, EventArgs e)
        {
            if (ppavm.OpacidadSupergiros == 1)
            {
                ppavm.OpacidadSupergiros = 0.3;
                ppavm.RedrawPinsOnMap(MainMap, "1", false);
            }
            else
            {
                ppavm.OpacidadSupergiros = 1;
                ppavm.RedrawPinsOnMap(MainMap, "1", true);
            }
        }

        private async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // Marks the page closable only when it is still the top of the navigation stack as it
            // disappears.
            if (Navigation.NavigationStack.Last() == this)
            {
                _canClose = true;
            }
            base.OnDisappearing();
        }

        private void PuntosBuscar_TapGes(object sender, EventArgs e)
        {
            if (!ppavm.IsVisiblePuntosBuscar)
            {
                // Toggles the search panel open or closed.
                ppavm.IsVisiblePuntosBuscar = true;                
            }
            else
            {
                ppavm.IsVisiblePuntosBuscar = false;
            }
        }

        private async void PuntosFiltroTapGes(object sender, EventArgs e)
        {
            // Guards against a second tap pushing another filter page while the first push is
            // still awaiting; the flag is restored after the push finishes.
            if (isFiltro)
            {
                isFiltro = false;
                ppavm.IsVisiblePuntosBuscar = false;
                await Navigation.PushAsync(new PuntosPagoFiltrarPage(this, ppavm));
                isFiltro = true;
            }
        }

        private async void PuntosListaTapGes(object sender, EventArgs e)
        {
            // Same guard as the filter tap, for the list page.
            if (isListar)
            {
                isListar = false;
                ppavm.IsVisiblePuntosBuscar = false;
                await Navigation.PushAsync(new PuntosPagoListarPage(this, ppavm));
                isListar = true;
            }
        }
    }
}
