/*
 * Shows the user their new policy number in a popup and, on opening, checks that number and then
 * loads its data through the shared TusDatosViewModel instance. The constructor starts the check
 * without waiting for it, and the close handler removes the popup again.
 */
using SelteVex.Services;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Stormlion.PhotoBrowser;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpCambioPolizaPQR : Rg.Plugins.Popup.Pages.PopupPage
    {

        MessagingService messagingService;
        TusDatosViewModel tusDatos = TusDatosViewModel.GetInstance();

        public PopUpCambioPolizaPQR(string poliza)
        {
            InitializeComponent();
            messagingService = new MessagingService();
            // This is async void, so the call returns at its first await and the text below is set
            // before the check ends.
            MostrarPopUp(poliza);
            txtPoliza.Text = "En adelante su numero de poliza será: " + poliza + ".";
        }

        public async void ClosePopupAdd(object sender, EventArgs e)
        {      
            // Removes the topmost popup, with animation.
            await PopupNavigation.Instance.PopAsync(true);
            
        }

        
        public async void MostrarPopUp(string poliza)
        {
            // Policy data is loaded only when this check returns true.
            if (await tusDatos.validarPolizaAs400(poliza))
            {
                await tusDatos.getPolizaAquacis(poliza);

            }
        }

    }
}
