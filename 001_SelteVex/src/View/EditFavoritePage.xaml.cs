/*
 * Shows a popup for renaming the alias of a saved favorite, bound to the ResponseFavorites object
 * passed in. While the user types, the alias entry is forced to upper case and kept to nine
 * characters. Accepting sends the favorite's Nic, the app's stored email and the new alias to the
 * API service. On success it shows a short alert and rebuilds the favorites list through the
 * TusDatosViewModel singleton.
 */
using System;
using System.Linq;
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditFavoritePage 
        : PopupPage
    {
        private ApiService apiService;
        private MessagingService messagingService;
        private ResponseFavorites favoritoEdit;
        public EditFavoritePage(ResponseFavorites favoritoEditar)
        {
            InitializeComponent();
            favoritoEdit = favoritoEditar;
            BindingContext = favoritoEdit;
            apiService = new ApiService();
            messagingService = new MessagingService();
        }

        public async void Aceptar(object sender, EventArgs e)
        {

            if (String.IsNullOrEmpty(eAlias.Text))
            {
                await messagingService.ShowMessage("Error", "El Alias no puede estar vacío");
            }
            else
            {
                // The controls are disabled while the request is pending, so a second tap cannot
                // send a duplicate edit.
                BotonAceptar.IsEnabled = false;
                PopUp.IsEnabled = false;

                var modHistoria = new EditAliasRequest
                {
                    poliza = favoritoEdit.Nic.ToString(),
                    email = App.CorreoElectronico,
                    alias = eAlias.Text,
                };

                var response = await apiService.EditFavoriteNic(modHistoria);

                // When the service reports the edit as not sent, its description is shown to the
                // user as the error text.
                if (!response.Enviado)
                {
                    await messagingService.ShowMessage("Error", response.Descripcion);
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Se ha actualizado el alias correctamente.");
                    TusDatosViewModel.GetInstance().InicializarLista();
                    BotonAceptar.IsEnabled = true;
                    BotonCancelar.IsEnabled = true;
                    PopUp.IsEnabled = true;
                }

                // This runs after both outcomes, so the popup closes whether the edit succeeded or
                // failed.
                Cancelar(sender,e);
            }

        }


        public async void Cancelar(object sender, EventArgs e)

        {
            try 
            {
                await PopupNavigation.Instance.PopAsync(true);               
            }
            catch (Exception)
            {
          
            }
           
        }

        private void eAlias_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null new text is treated as empty, and the upper-cased value is written back into
            // the entry.
            var valor = (e.NewTextValue ?? string.Empty).ToUpper();
            // Nine characters is the limit: adding a tenth to "ABCDEFGHI" restores the previous
            // nine-character text.
            if (valor.Count() <= 9)
            {
                eAlias.Text = valor;
            }
            else
            {
                eAlias.Text = e.OldTextValue;
            }

           

        }
    }
}
