/*
 * Binds a new VerificacionTecnicaViewModel to the page, adjusts its navigation bar per platform,
 * and makes the back button pop the page through ShowExitDialog. _canClose becomes true after a
 * back press, or when the page disappears while still last on the stack.
 */
using System;
using System.Linq;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerificacionTecnicaPage : ContentPage
    {
        VerificacionTecnicaViewModel VerificacionTecnicaVM;
        
        public bool _canClose = false;

        public VerificacionTecnicaPage()
        {
            InitializeComponent();
            VerificacionTecnicaVM = new VerificacionTecnicaViewModel();
            BindingContext = VerificacionTecnicaVM;

            // Other platforms hide the bar; iOS keeps it but with no title.
            if (Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ShowExitDialog();
            // The assignment yields true, which skips the default back handling; the pop is not
            // awaited, so it may still be running.
            return _canClose = true;
        }

        async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            var navigationStack = Navigation.NavigationStack;
            // An empty stack means the page was already popped off it.
            if((navigationStack.LastOrDefault() ?? this) == this)
            {
                _canClose = true;
            }

            base.OnDisappearing();
        }
    }
}
