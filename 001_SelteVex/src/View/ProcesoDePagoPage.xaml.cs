/*
 * Xamarin.Forms payment-process page that creates a ProcesoDePagoViewModel, from a Documento or
 * empty, as its binding context and keeps a typed reference for its event handlers. On non-iOS
 * platforms the navigation bar is hidden; on iOS only the title is blanked. Picking a document
 * type drives the person-type choice in the view model.
 */
using SelteVex.ViewModel;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using SelteVex.Model;
using CarouselView.FormsPlugin.Abstractions;

using Xamarin.Essentials;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProcesoDePagoPage : ContentPage
    {
        /// <summary>
        /// Same object as BindingContext, cast once in each constructor so the handlers can reach
        /// view-model members directly.
        /// </summary>
        ProcesoDePagoViewModel procesoDePagoViewModel;

        public ProcesoDePagoPage(Documento documento)
        {

            InitializeComponent();
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
            
            BindingContext = new ProcesoDePagoViewModel(documento);
            procesoDePagoViewModel = (ProcesoDePagoViewModel)BindingContext;
        }

        public ProcesoDePagoPage()
        {
            InitializeComponent();
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
            BindingContext = new ProcesoDePagoViewModel();
            procesoDePagoViewModel = (ProcesoDePagoViewModel)BindingContext;

        }

        private void ButtonCancelar_Clicked(object sender, EventArgs e)
        {
         
          // Removes this page from the navigation stack; the returned task is not awaited, so the
          // handler returns at once.
          Navigation.PopAsync();
        }

        private void TipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Null-conditional access leaves this null when no document type is selected.
            var tipodocumentosel = procesoDePagoViewModel.TipoDocumentoPagos?.Value;
            if (procesoDePagoViewModel.TipoDocumentoPagos != null)
            {
                // Document type 5 selects the person type whose Value is 1; any other type selects
                // Value 0. If no entry matches, FirstOrDefault sets TipoPersona to null.
                if (tipodocumentosel == 5)
                {
                    pickerTipoPersonas.IsEnabled = false;
                    procesoDePagoViewModel.TipoPersona = procesoDePagoViewModel.TipoPersonas.Where(x => x.Value == 1).FirstOrDefault();

                }
                else
                {
                    pickerTipoPersonas.IsEnabled = false;
                    procesoDePagoViewModel.TipoPersona = procesoDePagoViewModel.TipoPersonas.Where(x => x.Value == 0).FirstOrDefault();

                }
            }
            else
            {
                // With no document type chosen, the user may pick the person type by hand.
                pickerTipoPersonas.IsEnabled = true;
            }
        }
    }
}
