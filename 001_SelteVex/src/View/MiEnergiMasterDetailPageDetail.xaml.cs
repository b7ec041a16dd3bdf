using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiEnergiMasterDetailPageDetail : global::Xamarin.Forms.ContentPage
    {
        MainViewModel mainVM;
        NavigationService navigationService;
        MessagingService messaging;
        ApiService apiService;
        DataBaseService dataBaseService;

        public MiEnergiMasterDetailPageDetail()
        {
            this.mainVM = MainViewModel.GetInstance();
            this.navigationService = new NavigationService();
            this.messaging = new MessagingService();
            this.dataBaseService = new DataBaseService();
            InitializeComponent();
            this.BindingContext = this.mainVM;
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            //Eliminando flecha de regreso
            this.Title = string.Empty;
            this.apiService = new ApiService();

            // Both loaders are async void and start without being awaited, so the constructor
            // returns before favourites or the policy check finish, and any exception they throw
            // is not caught here.
            CargarNicFavoritos();
            MostrarPopUp();
        }

        public async void MostrarPopUp() 
        {
            // The notice needs both conditions: the policy check for App.NIC must pass, and this
            // must be the first launch ever recorded by VersionTracking, so it shows at most once
            // per install.
            bool validacion = await mainVM.validarPolizaAs400(App.NIC);
            //Primera vez abierta la app
            bool firstLaunch = VersionTracking.IsFirstLaunchEver;
            if (validacion)
            {
                if (firstLaunch)
                {
                    mainVM.ShowPopupCambioPoliza();
                    System.Console.WriteLine("Mensaje solo mostrado por primera vez lanzada la app");
                }
                else
                {
                    System.Console.WriteLine("Ya se ha lanzado la app");
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            mainVM.LoadNoticiasCountNoLoading();
            ValidateUserRegistered();
            // The badge count is read from the local database right away, without waiting for
            // LoadNoticiasCountNoLoading, so it can lag one appearance behind.
            this.mainVM.TotalNoticiasSinLeer = dataBaseService.GetNoticiasToCount().Count(n => !n.leida).ToString();
        }

        private async void CargarNicFavoritos()
        {
            // Without an email or with IdUsuarioDnn equal to 0, favourites are reset to an empty
            // collection instead of being left with the previous user's list.
            if (string.IsNullOrEmpty(App.CorreoElectronico))
            {
                App.ListaFavoritos = new ObservableCollection<ResponseFavorites>();
                return;
            }

            if (App.IdUsuarioDnn == 0)
            {
                App.ListaFavoritos = new ObservableCollection<ResponseFavorites>();
                return;
            }

            List<ResponseFavorites> responseFavorites = await apiService.GetFavoritos(App.CorreoElectronico, App.IdUsuarioDnn);

            ObservableCollection<ResponseFavorites> lista = new ObservableCollection<ResponseFavorites>();

            foreach (var item in responseFavorites)
            {
                lista.Add(item);
            }
            App.ListaFavoritos = lista;

            // PolizaDefault is only replaced when at least one favourite comes back; with an empty
            // result it keeps its earlier value.
            if (lista.Count() != 0)
            {
                App.PolizaDefault = lista.First();
            }
        }

        private async void ValidateUserRegistered()
        {
            // Sign-up is pushed only when both the stored "nombreUsuario" property and App.Nombre
            // are missing.
            if (!Application.Current.Properties.ContainsKey("nombreUsuario") && string.IsNullOrEmpty(App.Nombre))
            {
                await Navigation.PushAsync(new RegistroPage());
            }
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlFacebook));
        }

        private void btTwitter(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlTwitter));
        }
    }
}
