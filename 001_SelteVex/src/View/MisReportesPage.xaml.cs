/*
 * Screen that lists the user's reports through a MisReportesViewModel set as its binding context.
 * Changing either picker resets the model to page 1 and reruns FiltrarFacturasPoliza. Back presses
 * are handled here by popping the page from the navigation stack.
 */
using System;
using System.Linq;
using SelteVex.Model;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisReportesPage : ContentPage
    {
        MisReportesViewModel MisReportesVM;
        bool controlFiltro = false;

        public bool _canClose;

        public MisReportesPage()
        {
            InitializeComponent();
            MisReportesVM = new MisReportesViewModel();

            // Bindings resolve against the view model from here on, so it must exist before the
            // picker index is set below.
            BindingContext = MisReportesVM;
            // Other platforms hide the navigation bar entirely, while iOS keeps it but with an
            // empty title.
            if (Xamarin.Forms.Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
            // Comes after MisReportesVM is assigned, so a selection-change handler fired by this
            // call does not find a null view model.
            PickerEstado.SelectedIndex = 0;
        }

        private void PickerRegistros_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only this picker raises IsRunning before filtering, marking the view model busy.
            MisReportesVM.IsRunning = true;
            MisReportesVM.Pagina = 1;
            MisReportesVM.FiltrarFacturasPoliza();
        }

        protected override bool OnBackButtonPressed()
        {
            ShowExitDialog();
            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself. The assignment also sets _canClose.
            return _canClose = true;
        }

        /// <summary>
        /// Being async void, the pop is not awaited by OnBackButtonPressed, which returns before
        /// navigation finishes.
        /// </summary>
        private async void ShowExitDialog()
        {
            await this.Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // _canClose is set while this page is still on top of the navigation stack, or already
            // off it (empty stack) once popped.
            if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
                _canClose = true;

            base.OnDisappearing();
        }

        private void PickerEstado_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Otro estado puede tener menos páginas: se vuelve a la primera.
            MisReportesVM.Pagina = 1;
            MisReportesVM.FiltrarFacturasPoliza();
        }
    }
}
