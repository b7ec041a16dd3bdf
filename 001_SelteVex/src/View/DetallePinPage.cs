/*
 * Shows the details of a map pin: its label, its address and an hours line taken from the pin's
 * Url, with a view model built from the same pin as binding context. One button pops the page. The
 * other gets the device position and opens Google Maps transit directions from there to the pin.
 * Tapping opens the view model's photo in a photo browser when one is set. Both button handlers
 * clear App.DialogFlag first.
 */
using System;
using System.Collections.Generic;

using SelteVex.CustomRenderers;
using SelteVex.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Stormlion.PhotoBrowser;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetallePinPage : ContentPage
    {
        public CustomPin CusPin;
        public DetallePinViewModel vm;

        public DetallePinPage(CustomPin pin)
        {
            CusPin = pin;
            InitializeComponent();
            vm = new DetallePinViewModel(pin);
            this.BindingContext = vm;
            
            // These labels are the named controls created by InitializeComponent, so they can only
            // be filled after that call.
            LblDirCiudad.Text = pin.Label;
            LblDireccion.Text ="Dirección: "+ pin.Address;
            LblHorario.Text = "Horario: "+pin.Url;

            // iOS keeps its navigation bar with a blank title; every other platform hides the bar.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    {
                        this.Title = string.Empty;
                        break;
                    }
                     
                default:
                    {
                        NavigationPage.SetHasNavigationBar(this, false);
                        break;
                    }
            }
        }

        public async void AceptarClicked(object sender, EventArgs e)
        {
            App.DialogFlag = false;
            await App.Navigator.PopAsync();
        }

        public async void ComoLlegarClicked(object sender, EventArgs e)
        {
            App.DialogFlag = false;

            var locator = CrossGeolocator.Current;
            // Waits up to 5000 ms for a fix; if none arrives (or location is off or denied) the
            // location message is shown and no map opens.
            Position position;
            try
            {
                position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(5000));
            }
            catch (Exception)
            {
                await DisplayAlert("Servicios de ubicación de Google", "Al parecer su dispositivo presenta problemas para obtener la ubicación.", "Ok");
                return;
            }

            // Convert.ToString uses the current culture, so a decimal comma such as -33,45 becomes
            // -33.45 and keeps the comma between latitude and longitude unambiguous.
            Device.OpenUri(new Uri("http://maps.google.com/maps?" +
               "saddr=" + Convert.ToString(position.Latitude).Replace(',','.') + "," + Convert.ToString(position.Longitude).Replace(',','.') +
               "&daddr=" + Convert.ToString(CusPin.Position.Latitude).Replace(',', '.') + "," + Convert.ToString(CusPin.Position.Longitude).Replace(',', '.') +
               "&directionsmode=transit") );
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // With no photo, the tap does nothing.
            if (String.IsNullOrEmpty(vm.Foto))
                return;

            var browser = new PhotoBrowser
            {
                Photos = new List<Photo>
                {
                    new Stormlion.PhotoBrowser.Photo {URL = vm.Foto}
                }
            };

            browser.Show();
        }
    }
}
