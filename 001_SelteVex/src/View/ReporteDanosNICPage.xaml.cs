/*
 * Lets the user pick a favourite NIC to report damage against. The constructor binds a new view
 * model and marks it busy. The picker handler copies the chosen NIC into the view model and static
 * App fields. The tap handlers open configured social-media links.
 */
using SelteVex.CustomRenderers;
using SelteVex.Model;
using SelteVex.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReporteDanosNICPage : ContentPage
    {
        ReporteDanoNICViewModel rdvm;

        public ReporteDanosNICPage()
        {
            InitializeComponent();
            rdvm = new ReporteDanoNICViewModel();
            BindingContext = rdvm;
            rdvm.IsRunning = true;
            // Non-iOS platforms hide the navigation bar and return early, so only iOS reaches the
            // blank Title.
            if (Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
                return;
            }
            Title = string.Empty;
        }

        public void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            NicFavorito favorito = (NicFavorito)((Picker)sender).SelectedItem;
            rdvm.NIC = favorito.nic;
            App.NicReporte = favorito.nic;
            App.OrigenDano = "VIVIENDA";
            // The affected-NIC address wins unless it equals the "NoExisteDireccion" marker, in
            // which case the favourite's own direccion is used.
            App.DireccionReporte = App.DireccionNicAfectado != "NoExisteDireccion" ? App.DireccionNicAfectado : favorito.direccion;
        }

        private void OnTapGestureRecognizerTappedFacebook(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlFacebook));
        }

        private void OnTapGestureRecognizerTappedTwitter(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlTwitter));
        }
    }
}
