/*
 * Shows the position held by the passed-in view model as a map pin and writes a chosen address
 * back to that view model. The constructor clears App.DireccionSeleccionada, OnAppearing centers
 * the map, and the button copies the selection and App.PosicionDelFraude into the view model
 * before popping the page.
 */
using System;
using System.Threading.Tasks;
using SelteVex.ViewModel;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapaUbicacionPage : ContentPage
    {
        private DenunciaFraudeViewModel dfvm;

        public MapaUbicacionPage(DenunciaFraudeViewModel vm)
        {
            InitializeComponent();
            // Cleared so that a selection left from an earlier visit cannot pass the button's
            // check.
            App.DireccionSeleccionada = null;
            dfvm = vm;

            if (Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else { Title = string.Empty; }
        }

        protected override void OnAppearing()
        {
            try
            {
                Plugin.Geolocator.Abstractions.Position posicion = dfvm.Posicion;
                Xamarin.Forms.Maps.Position position = new Xamarin.Forms.Maps.Position(posicion.Latitude, posicion.Longitude);

                MainMap.Pins.Add(new Pin
                {
                    Position = position,
                    Label = "Posición actual",
                    Type = PinType.Generic
                });

                // Centers on the pin with a 500 meter radius.
                MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(position.Latitude, position.Longitude), new Distance(500)));
                dfvm.IsRunning = false;
            }
            catch (TaskCanceledException ex)
            {
                string errorMessage = ex.Message;
                // Clears the busy flag on the cancellation path as well as on success.
                dfvm.IsRunning = false;
            }
        }
        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // A null or empty address means no valid choice, so the view model stays unchanged and
            // the page stays open.
            if (string.IsNullOrEmpty(App.DireccionSeleccionada))
            {
                await DisplayAlert("Selección de ubicación", "Debe seleccionar una ubicación válida en el mapa.", "Ok");
                return;
            }

            dfvm.Direccion = App.DireccionSeleccionada;
            dfvm.Latitud = App.PosicionDelFraude.Latitude;
            dfvm.Longitud = App.PosicionDelFraude.Longitude;
            await Navigation.PopAsync();
        }
    }
}
