/*
 * Code-behind for a XAML page that hides the navigation bar except on iOS and pushes one of two
 * report pages onto the navigation stack when tapped. It also opens Facebook and Twitter links
 * from AppConfiguration in the device's handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlcanceDanoPage : ContentPage
    {
        public AlcanceDanoPage()
        {
            InitializeComponent();

            // On iOS the bar stays visible, but with an empty title.
            if (Device.RuntimePlatform != "iOS")
                NavigationPage.SetHasNavigationBar(this, false);
            else
                Title = string.Empty;
        }

        async void OnSectorTapAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ReporteDanoSectorPor());
        }

        async void OnViviendaTapAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ReporteDanoPorPage());
        }

        void OnTapGestureRecognizerTappedFacebook(object sender, EventArgs e)
        {
            // The Uri constructor throws if the configured string is not a well-formed absolute
            // URI.
            Device.OpenUri(new Uri(AppConfiguration.urlFacebook));
        }

        void OnTapGestureRecognizerTappedTwitter(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlTwitter));
        }
    }
}
