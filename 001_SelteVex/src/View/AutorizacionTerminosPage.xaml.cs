/*
 * Shows a popup with a fixed message asking the user to accept the terms of use and authorize
 * personal data processing. Its close button removes the popup.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutorizacionTerminosPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public AutorizacionTerminosPage()
        {
            InitializeComponent();
            var tbTerminos = new System.Text.StringBuilder();

            tbTerminos.Append("Para continuar con el registro debe aceptar los términos y condiciones de uso y autorizar el tratamiento de sus datos personales.\n\n");

            LblTerminos.Text = tbTerminos.ToString();
        }

        /// <summary>
        /// Cierra el Popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnCerrar_Clicked(object sender, EventArgs e)
        {
            // Passing true animates the popup's removal.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
