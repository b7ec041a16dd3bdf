/*
 * Backs a Xamarin.Forms page by creating a view model, binding the page to it and passing add- and
 * delete-favorite events to it. On platforms other than iOS it hides the navigation bar, and on
 * iOS it blanks the title. Taps on two icons open the Facebook and Twitter addresses from
 * AppConfiguration, and the hardware back button depends on a counter in App.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TusDatosPage : ContentPage
    {
        Services.MessagingService messagingService;
        public TusDatosPage()
        {
            InitializeComponent();
            TusDatosvm = new ViewModel.TusDatosViewModel();
            messagingService = new Services.MessagingService();
            // Set after the view model is built, so bindings resolve against it rather than null.
            BindingContext = TusDatosvm;
            if (Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }
        public SelteVex.ViewModel.TusDatosViewModel TusDatosvm { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void AddFavoriteCommand(Object sender, EventArgs e)
        {
            TusDatosvm.ShowPopupAdd();
        }
        /// <summary>
        /// Async void because it is an event handler; it awaits the view model's deletion.
        /// </summary>
        public async void DeletedFavorite(Object sender, EventArgs e) 
        {          
            await TusDatosvm.DeleteFavorite();
        }
        protected override bool OnBackButtonPressed()
        {
            // With the counter at 2 or more, the page pops to the root and returning true marks
            // the back press as handled. Otherwise the default back behaviour runs.
            if (App.ContadorMenuHamburguesa > 1)
            {
                Navigation.PopToRootAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }
        void OnTapGestureRecognizerTappedFacebook(System.Object sender, System.EventArgs e)
        {
            // The Uri constructor throws if the configured string is not an absolute URI.
            Device.OpenUri(new Uri(AppConfiguration.urlFacebook));
        }

        void OnTapGestureRecognizerTappedTwitter(System.Object sender, System.EventArgs e)
        {
            Device.OpenUri(new Uri(AppConfiguration.urlTwitter));
        }
    }
}
