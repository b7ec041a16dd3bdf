/*
 * Shows a payment history screen whose view model is created in the constructor and used as the
 * binding context. Bank and date picker changes write the filter values into the view model and
 * then reload the history with GetHistorial, while a status change calls FiltrarPorEstado instead.
 * The back button pops the page itself and marks it as closable.
 */
using System;
using System.Linq;
using SelteVex.Model;
using SelteVex.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorialPagoPage : ContentPage
    {
        /// <summary>
        /// Same instance as the BindingContext, so the pickers' handlers and the bindings share one
        /// filter state.
        /// </summary>
        public HistorialPagoViewModel HistorialPagosVM;
        /// <summary>
        /// Set to true by both the back button and OnDisappearing.
        /// </summary>
        public bool _canClose = false;

        public HistorialPagoPage()
        {
            InitializeComponent();
            HistorialPagosVM = new HistorialPagoViewModel();
            BindingContext = HistorialPagosVM;

            // The navigation bar is hidden everywhere except iOS, where it stays visible with an
            // empty title.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }

            // Se establece la configuración por defecto de los datepicker del filtro por fecha
            DatePickerInicial.Date = DateTime.Today.AddMonths(-6);
            // The end date cannot go past today. The start date defaults to six months back, so
            // for a 15 Aug today it starts at 15 Feb.
            DatePickerFinal.MaximumDate = DateTime.Today;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.Android)
            {
                FrameFiltros.BackgroundColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Evento para aplicar el filtro por banco
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SelectBanco(object sender, EventArgs e)
        {
            // Ignores any selection that is not a Banco, including a cleared picker with a null
            // item.
            if (!(((Picker)sender).SelectedItem is Banco))
                return;

            var banco = ((Picker)sender).SelectedItem as Banco;
            HistorialPagosVM.BancoSelected = banco.cd_Banco;
            HistorialPagosVM.nm_BancoSelected = banco.nm_Banco;

            // Both the bank code and the bank name are stored before the history is requested
            // again with that filter.
            await HistorialPagosVM.GetHistorial();
        }

        /// <summary>
        /// Evento para aplicar el filtro por estado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectEstado(object sender, EventArgs e)
        {
            if (!(((Picker)sender).SelectedItem is EstadoTransaccion))
                return;

            var estado = ((Picker)sender).SelectedItem as EstadoTransaccion;
            HistorialPagosVM.EstadoSelected = estado.Value;

            // Unlike the bank and date filters, this calls FiltrarPorEstado rather than
            // GetHistorial.
            HistorialPagosVM.FiltrarPorEstado();
        }

        /// <summary>
        /// Evento para aplicar el filtro por fecha
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SelectDateI(object sender, DateChangedEventArgs e)
        {
            // The new start date also becomes the lowest allowed end date, keeping the range
            // ordered.
            HistorialPagosVM.FechainicialFilter = e.NewDate;
            HistorialPagosVM.FechaFinalMinima = e.NewDate;

            await HistorialPagosVM.GetHistorial();
        }

        /// <summary>
        /// Evento para aplicar el filtro por fecha
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SelectDateF(object sender, DateChangedEventArgs e)
        {
            // The new end date also caps the start date, mirroring SelectDateI.
            HistorialPagosVM.FechaFinalFilter = e.NewDate;
            HistorialPagosVM.FechaInicialMaxima = e.NewDate;

            await HistorialPagosVM.GetHistorial();
        }

        protected override bool OnBackButtonPressed()
        {
            ShowExitDialog();

            // Returning true stops the default back handling, so the page leaves only through the
            // PopAsync started in ShowExitDialog.
            return _canClose = true;
        }

        private async void ShowExitDialog()
        {
            // Not awaited by OnBackButtonPressed, so the pop runs after that method has already
            // returned.
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // An empty navigation stack counts as this page being on top, through the ?? this
            // fallback.
            if ((Navigation.NavigationStack.LastOrDefault() ?? this) == this)
            {
                _canClose = true;
            }
            
            base.OnDisappearing();
        }
    }
}
