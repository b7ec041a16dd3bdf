using SelteVex.ViewModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    /// <summary>
    /// Página para mostrar popup con lista de fotos en denuncia de fraude
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoFotosDenunciaFraudePage : PopupPage
    {
        public ListadoFotosDenunciaFraudePage()
        {
            InitializeComponent();
            // Binds to the shared DenunciaFraudes view model rather than a new one, so the list,
            // the empty-state flag and EliminarRecursoCommand act on the report being edited.
            BindingContext = MainViewModel.GetInstance().DenunciaFraudes;
        }

        /// <summary>
        /// Función para cancelar el popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Cancelar(object sender, EventArgs e)
        {
            try
            {
                // Pops the topmost popup with animation; since this page is shown as a popup, that
                // closes it.
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception)
            {

            }
        }
    }
}
