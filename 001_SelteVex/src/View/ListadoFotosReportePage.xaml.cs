/*
 * Page code-behind that binds to the report form held by the main view model and closes by popping
 * the top popup.
 */
using System;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoFotosReportePage
    {
        public ListadoFotosReportePage()
        {
            InitializeComponent();
            BindingContext = MainViewModel.GetInstance().FormularioReporteDanos;
        }

        async void Cancelar(object sender, EventArgs e)
        {
            // Exceptions from popping are ignored, so this async void handler never lets one
            // escape.
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception) { }
        }
    }
}
