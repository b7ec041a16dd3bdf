/*
 * Popup form that adds a favorite from an alias and a policy number. It rejects an empty policy
 * field with a message, closes the popup and then saves through the view model from
 * TusDatosViewModel.GetInstance. Both buttons stay disabled while this runs.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using SelteVex.Services;
using SelteVex.Behaviors;
using SelteVex.ViewModel;

namespace SelteVex.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddFavoritePage : PopupPage
    {
        MessagingService messagingService;
        TusDatosViewModel tusDatos = TusDatosViewModel.GetInstance();

        public AddFavoritePage ()
		{
			InitializeComponent ();
            messagingService = new MessagingService();
        }

        public async void CreateFavorite(object sender, EventArgs e)
        {
            // Disabling both buttons stops a second tap from starting another save or close while
            // the awaits are pending.
            BotonAceptar.IsEnabled = false;
            BotonCancelar.IsEnabled = false;

            // Only the policy is checked, so an empty or null alias is passed on unchanged.
            if (string.IsNullOrEmpty(TxtPoliza.Text))
            {
                await messagingService.ShowMessage("Error", "El campo póliza no puede estar vacío");
                BotonAceptar.IsEnabled = true;
                BotonCancelar.IsEnabled = true;
                return;
            }

            string Alias= TxtAlias.Text;
            string NIC= TxtPoliza.Text;
            

            // The popup closes before saving, so the save runs after the page has left the screen.
            await PopupNavigation.Instance.PopAsync(true);
            await tusDatos.SaveNewFavorite(Alias,NIC);
            BotonAceptar.IsEnabled = true;
            BotonCancelar.IsEnabled = true;
        }

        public async void ClosePopupAdd(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
