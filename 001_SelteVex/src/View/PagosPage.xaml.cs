/*
 * Opens the payments site in the device browser for the current user. The constructor marks the
 * view model busy and starts ConsultarToken without awaiting it, so the page appears while a token
 * is requested by email. The chosen URL is then opened and the busy flag cleared.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteVex.Services;
using SelteVex.ViewModel;


namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagosPage : ContentPage
    {
        DataBaseService dataBaseService;
        ApiService apiService;
        PagosViewModel pagosVM;

        string token = "";
        string url = "";

        public PagosPage()
        {
            dataBaseService = new DataBaseService();
            apiService = new ApiService();
            pagosVM = new PagosViewModel();
            InitializeComponent();
            BindingContext = pagosVM;

            // Set before the call so the busy indicator shows while the token request runs.
            pagosVM.IsRunning = true;
            ConsultarToken();

            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false); ;
            }
            else
            {
                Title = string.Empty;
            }
        }

         private async void ConsultarToken()
        {
            token = await apiService.UserValidateWebPago(App.CorreoElectronico);

            // A null or empty token falls back to a URL carrying NIC, name, email and phone as
            // path segments.
            if (!string.IsNullOrEmpty(token))            
            {
                url = AppConfiguration.ApiHostMitevik + "DesktopModules/Gateway.AppMobileExterno/LoginExterno.aspx?tokenJWT=" + token;
            }
            else
            {
                url = AppConfiguration.ApiHostMitevik + "AppMobileExterno#/List/" + App.NIC +
                    "//" +
                    App.Nombre +
                    "//" +
                    App.CorreoElectronico +
                    "/" +
                    App.NumeroCelular +
                    "//";
            }


            Device.OpenUri(new Uri(url));
            pagosVM.IsRunning = false;
        }

        public void BrowserNavigated(object sender, WebNavigatingEventArgs e)
        {
            pagosVM.Apagar(false);
        }

        protected override bool OnBackButtonPressed()
        {
            // With a counter of 2 or more, the stack is popped to root and returning true consumes
            // the press; otherwise default back handling applies.
            if (App.ContadorMenuHamburguesa > 1)
            {
                Navigation.PopToRootAsync();
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
    }
}
