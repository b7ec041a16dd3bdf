/*
 * Binds this Xamarin.Forms filter page to a PuntosPagoYAtencionViewModel, showing its filter title
 * and keeping the calling page, then hides the navigation bar except on iOS.
 */
using System;

using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PuntosPagoFiltrarPage : ContentPage
    {
        private PuntosPagoYAtencionPage puntosPagoYAtencionPage;
        public PuntosPagoFiltrarPage(object page,object viewmodel)
        {
            InitializeComponent();
            // Compares the exact runtime type name, so a subclass or any other view model leaves
            // the page unbound; a null viewmodel throws here.
            if (viewmodel.GetType().ToString() == "SelteVex.ViewModel.PuntosPagoYAtencionViewModel")
            {
                var vModel = viewmodel as PuntosPagoYAtencionViewModel;
                this.BindingContext = vModel;
                titleFilter.Text = vModel.titleFilter;
                // Stays null when page is not a PuntosPagoYAtencionPage.
                puntosPagoYAtencionPage = page as PuntosPagoYAtencionPage;
            }

            if (Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else {
                Title = String.Empty;
            }
        }
    }
}
