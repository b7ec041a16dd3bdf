/*
 * Offers two routes into a sector damage report: the sector image leads to a nearby-address page
 * only once GPS is on and location permission is granted, while the NIC image opens its page
 * directly. Both pages are pushed through App.Navigator. The remaining two taps open social links
 * from AppConfiguration outside the app.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using SelteVex.Interfaces;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReporteDanoSectorPor : ContentPage
    {
        public ReporteDanoSectorPor()
        {
            InitializeComponent();
            // Non-iOS platforms hide the navigation bar, while iOS keeps it with a blank title.
            if (Device.RuntimePlatform != Device.iOS)
                NavigationPage.SetHasNavigationBar(this, false);
            else
                Title = string.Empty;
        }

        async void OnSectorImagenTapAsync(object sender, EventArgs e)
        {
            // When this returns false, only a long alert asking to enable GPS is shown and
            // permissions are never checked.
            if (DependencyService.Get<IPermisoGPS>().ActivarGPS())
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                Dictionary<Permission, PermissionStatus> results = null;
                // The request runs only when the permission is not already granted; otherwise
                // results stays null and the checked status stands.
                if (status != PermissionStatus.Granted)
                    results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                if (results != null)
                    status = results[Permission.Location];
                if (status == PermissionStatus.Granted)
                    await App.Navigator.PushAsync(new DireccionSectorReporte());
                else
                    await DisplayAlert("Acceso a ubicación", "Debe otorgar permisos de acceso a ubicación para ver las direcciones cercanas", "Ok");
            }
            else
                DependencyService.Get<IMessage>().LongAlert("Para acceder a las direcciones cercanas es necesario activar el GPS de su teléfono");
        }

        async void OnNICImagenTapAsync(object sender, EventArgs e)
        {
            await App.Navigator.PushAsync(new ReporteDanosPorSectorNICPage());
        }

        void OnTapGestureRecognizerTappedFacebook(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlFacebook));
        }

        void OnTapGestureRecognizerTappedTwitter(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlTwitter));
        }
    }
}
