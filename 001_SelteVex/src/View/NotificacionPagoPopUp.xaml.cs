using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    /// <summary>
    /// Aviso que ListadoFacturas muestra al volver de un pago aprobado (App.PagoRealizado).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificacionPagoPopUp : PopupPage
    {
        public NotificacionPagoPopUp()
        {
            InitializeComponent();
        }

        private async void Cerrar(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
