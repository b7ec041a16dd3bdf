/*
 * Shows a news page bound to an OtrasNoticiasViewModel, reloading its data whenever it appears. It
 * clears its own reference in MainPageSingleton on back press, or on disappearing when it is still
 * last on the stack.
 */
using System;
using System.Linq;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtrasNoticiasPage : ContentPage
    {
        OtrasNoticiasViewModel OtrasNoticiasVM;
        public bool _canClose = false;

        public OtrasNoticiasPage()
        {
            InitializeComponent();

            OtrasNoticiasVM = new OtrasNoticiasViewModel();
            BindingContext = OtrasNoticiasVM;

            // Non-iOS platforms hide the navigation bar; iOS keeps the bar but with an empty
            // title.
            if (Device.RuntimePlatform != Device.iOS)
                NavigationPage.SetHasNavigationBar(this, false);
            else 
                Title = string.Empty;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to the page refetches.
            OtrasNoticiasVM.GetNoticia();
        }

        protected override bool OnBackButtonPressed()
        {
            MainPageSingleton.GetInstance()._OtrasNoticiasPage = null;
            ShowExitDialog();
            // Returning true cancels the default back handling; ShowExitDialog does the pop
            // instead.
            return true;
        }

        async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // An empty stack makes LastOrDefault null, which falls back to this, so the reference
            // is cleared then too; a page pushed on top keeps it.
            if ((this.Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                MainPageSingleton.GetInstance()._OtrasNoticiasPage = null;
            }

            base.OnDisappearing();
        }
    }
}
