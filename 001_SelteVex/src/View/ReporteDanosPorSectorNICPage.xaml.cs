/*
 * Lets the user pick a favorite NIC to report sector damage, storing the choice both in the bound
 * view model and in static App fields for later steps. The constructor binds the view model, marks
 * it as running, and clears the title on iOS or hides the navigation bar elsewhere. Two taps open
 * social URLs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteVex.Model;
using SelteVex.ViewModel;
using SelteVex.Enum;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;

namespace SelteVex.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReporteDanosPorSectorNICPage : ContentPage {
        /// <summary>
        /// Set once in the constructor and reused by the picker handler.
        /// </summary>
        ReporteDanoPorSectorNICViewModel rdpsvm;
        public ReporteDanosPorSectorNICPage ()
		{
			InitializeComponent ();
            rdpsvm = new ReporteDanoPorSectorNICViewModel ();
            BindingContext = rdpsvm;
            rdpsvm.IsRunning = true;

            if (Device.RuntimePlatform == "iOS")
            {
                this.Title = string.Empty;
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        public void OnSelectedIndexChanged (object sender, EventArgs e)
        {
            // Assumes an item is selected and that picker items are NicFavorito.
            var selectedNicFavorito = (NicFavorito) ((Picker)sender).SelectedItem;
            rdpsvm.NIC = selectedNicFavorito.nic;
            App.NicReporte = selectedNicFavorito.nic;
            App.OrigenDano = OrigenDano.SECTOR.ToString();
            // "NoExisteDireccion" marks an unknown affected address, so the favorite's own
            // direccion is used instead.
            App.DireccionReporte = App.DireccionNicAfectado != "NoExisteDireccion" ? App.DireccionNicAfectado : selectedNicFavorito.direccion;
        }

        private void OnTapGestureRecognizerTappedFacebook (object sender, EventArgs e)
        {
            // Device.OpenUri hands the configured URL to the platform's external handler.
            Device.OpenUri(new  Uri(AppConfiguration.urlFacebook));
        }

        private void OnTapGestureRecognizerTappedTwitter (object sender, EventArgs e)
        {
            Device.OpenUri(new  Uri(AppConfiguration.urlTwitter));
        }
    }
}
