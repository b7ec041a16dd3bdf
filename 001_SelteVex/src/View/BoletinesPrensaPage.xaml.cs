/*
 * A Xamarin.Forms page bound to a BoletinesPrensaViewModel that reloads its data with GetNoticia
 * each time it appears, and clears its own reference in MainPageSingleton when popped.
 */
using SelteVex.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoletinesPrensaPage : ContentPage
    {
        BoletinesPrensaViewModel BoletinesPrensaVm;

        public BoletinesPrensaPage()
        {
            InitializeComponent();

            BoletinesPrensaVm = new BoletinesPrensaViewModel();
            BindingContext = BoletinesPrensaVm;

            // Outside iOS the navigation bar is hidden; on iOS it stays, with a blank title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                this.Title = string.Empty;
            }
        }

        #region Methods

        protected override bool OnBackButtonPressed()
        {
            MainPageSingleton.GetInstance()._BoletinesPrensaPage = null;
            ShowExitDialog();
            // Returning true stops the default back handling, because ShowExitDialog does the pop
            // itself.
            return true;
        }

        async void ShowExitDialog()
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // The reference is cleared only when this page is last on the stack or the stack is
            // empty, so a page pushed over it keeps it set.
            if ((this.Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                MainPageSingleton.GetInstance()._BoletinesPrensaPage = null;
            }

            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including a return from a pushed page, so the data
            // reloads each time.
            this.BoletinesPrensaVm.GetNoticia();
        }
        #endregion
    }
}
