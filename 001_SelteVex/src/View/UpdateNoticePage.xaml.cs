/*
 * Page whose update button opens the app's store listing, picking the Apple store on iOS and
 * Google Play on every other platform.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateNoticePage : ContentPage
    {
        public UpdateNoticePage()
        {
            InitializeComponent();

        }

        private void Actualizar_Clicked(object sender, EventArgs e)
        {
            // Only iOS takes the first branch, so any non-iOS device gets the Google Play listing.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                Device.OpenUri(new Uri("http://itunes.apple.com/co/app/mitevik/id0000000000?mt=8"));
            }
            else
            {
                Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.mitevik.Mitevik&hl=en"));

            }
        }
    }
}
