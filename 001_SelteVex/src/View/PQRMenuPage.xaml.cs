/*
 * Shows the PQR menu bound to its view model and routes each tapped item by its display text. One
 * item pushes an in-app list page. The other items first check connectivity, then fetch a server
 * parameter and either open its URL in the browser or show a maintenance popup. The hardware back
 * button returns to the navigation root when the app's menu counter is above one.
 */
using System;
using SelteVex.Model;
using SelteVex.ViewModel;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteVex.Services;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PQRMenuPage : ContentPage
    {
        PQRMenuViewModel PQRMenuVM;
        MessagingService messageService;
        FormularioPQRPage formularioPQR;
        ListaPQRPage listaPQR;
        private ApiService apiService;
        public PQRMenuPage()
        {
            InitializeComponent();
            PQRMenuVM = new PQRMenuViewModel();
            BindingContext = PQRMenuVM;
            messageService = new MessagingService();
            apiService = new ApiService();
            // Non-iOS platforms hide the navigation bar, while iOS keeps the bar and only clears
            // the title.
            if (Device.RuntimePlatform != Device.iOS)
                NavigationPage.SetHasNavigationBar(this, false);
            else
                Title = string.Empty;
        }

        /// <summary>
        /// Items are cast to ReporteDanoMenuItem and matched on exact text, so a change to the menu
        /// labels must be matched here.
        /// </summary>
        private async void MenuItemTapped(object sender,
            ItemTappedEventArgs e)
        {
            // La tercera opción abre la radicación y consulta dentro de la app.
            if (((ReporteDanoMenuItem)e.Item).texto == "PQR en la aplicación")
            {
                // The new list page is stored in the field before it is pushed, and the early
                // return keeps the URL branches from running.
                await Navigation.PushAsync(listaPQR = new ListaPQRPage());
                return;
            }
            if (((ReporteDanoMenuItem)e.Item).texto == "Radicación de PQR")
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await messageService.ShowMessage("Conectividad",
                        "Verifique su conexión a internet.");
                    return;
                }
                var urlPQR = await apiService.GetParametros(AppConfiguration.PARAM_RadicaciónDePQR);
                // Only an explicit true opens the link, and any other value leads to the
                // maintenance popup.
                if (urlPQR.ind_Activo == true)
                {
                    // The parameter value must be an absolute URI, or the Uri constructor throws.
                    Device.OpenUri(new Uri(urlPQR.ds_Valor));
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"), true);
                }
            }
            else
            {
                // Any item whose text matches neither label above ends up here and opens the PQR
                // consultation URL.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await messageService.ShowMessage("Conectividad",
                        "Verifique su conexión a internet.");
                    return;
                }
                var urlPQR = await apiService.GetParametros(AppConfiguration.PARAM_ConsultaDeRadicaciónDePQR);
                if (urlPQR.ind_Activo == true)
                {
                    Device.OpenUri(new Uri(urlPQR.ds_Valor));
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("El módulo se encuentra en mantenimiento, ¡Gracias por su comprensión!"), true);
                }
            }
        }
        /// <summary>
        /// Cada vez que se active la acción del botón hardware de atrás
        /// </summary>
        /// <returns>Verdadero si la navegación ya fue atendida</returns>
        protected override bool OnBackButtonPressed()
        {
            if (App.ContadorMenuHamburguesa > 1)
            {
                // Returning true marks the press as handled, so the default back action does not
                // also run.
                Navigation.PopToRootAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
