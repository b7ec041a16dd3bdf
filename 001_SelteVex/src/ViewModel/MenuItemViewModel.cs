/*
 * Menu entry model that holds an icon, a title and a target page name, and exposes a command that
 * navigates to that page. For two page names it first checks that the phone's GPS can be switched
 * on and that location permission is granted, keeping the shared MainViewModel busy flag set
 * during the check. The constructor builds a navigation service and gives it this item's messaging
 * service.
 */
using SelteVex.Interfaces;
using SelteVex.Services;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    public class MenuItemViewModel
    {
        NavigationService navigationService;
        MessagingService Ms;


        public string Icon { get; set; }
        public string Title { get; set; }

        public string PageName { get; set; }

        [Obsolete]
        public ICommand NavigateCommand
        {
            get
            {
                // A new RelayCommand bound to Navigate is built on each read of this property.
                return new RelayCommand(Navigate);
            }
        }

        [Obsolete]
        private async void Navigate()
        {
            // Only these two page names go through the GPS and permission gate; every other name
            // navigates at once in the else branch.
            if (PageName == "MantenimientoProgramadoPage" || PageName == "PuntosPagoYAtencionPage")
            {
                MainViewModel mainVM = MainViewModel.GetInstance();
                mainVM.IsRunning = true;
                string modulo = PageName == "MantenimientoProgramadoPage" ? "los Mantenimientos red de acueducto" : "los puntos de pago y atención";
                var permisoGps = DependencyService.Get<IPermisoGPS>().ActivarGPS();
                if (permisoGps)
                {
                    var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);
                    // Stays null when permission was already granted, so the checked status is
                    // used unchanged.
                    Dictionary<Plugin.Permissions.Abstractions.Permission, Plugin.Permissions.Abstractions.PermissionStatus> results = null;
                    if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);
                    }
                    if (results != null)
                    {
                        // After a request, the granted state comes from the request result rather
                        // than the first check.
                        status = results[Plugin.Permissions.Abstractions.Permission.Location];
                        // Six 500 ms waits, about three seconds in all, each followed by setting
                        // IsRunning back to true.
                        await Task.Delay(500); mainVM.IsRunning = true;
                        await Task.Delay(500); mainVM.IsRunning = true;
                        await Task.Delay(500); mainVM.IsRunning = true;
                        await Task.Delay(500); mainVM.IsRunning = true;
                        await Task.Delay(500); mainVM.IsRunning = true;
                        await Task.Delay(500); mainVM.IsRunning = true;

                    }

                    if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await navigationService.Navigate(PageName);
                        mainVM.IsRunning = false;
                    }
                    else
                    {
                        await Ms.ShowMessage("Acceso a ubicación", "Debe otorgar permisos de acceso a ubicación para ver " + modulo + ".");
                        mainVM.IsRunning = false;
                    }
                }
                else
                {
                    mainVM.IsRunning = false;
                    // The busy flag is cleared before the toast, so the indicator stops even
                    // though no page opens.
                    DependencyService.Get<IMessage>().LongAlert("Para acceder a " + modulo + " es necesario activar el GPS de su teléfono.");
                }

            }
            else
            {
                // This path neither sets nor clears IsRunning.
                await navigationService.Navigate(PageName);
            }
        }

        public MenuItemViewModel()
        {
            navigationService = new NavigationService();
            Ms = new MessagingService();
            // The navigation service reuses this item's messaging service instead of creating its
            // own.
            navigationService.Ms = Ms;
        }





    }
}
