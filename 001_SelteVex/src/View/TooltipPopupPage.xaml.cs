/*
 * Shows a caller-supplied text in a popup; the constructor sets it after InitializeComponent
 * builds the label, and the close handler pops the topmost popup.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TooltipPopupPage : PopupPage
    {
        public TooltipPopupPage(string texto)
        {
            InitializeComponent();
            TextoTooltip.Text = texto;
        }

        private async void BtnCerrar_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
