/*
 * A popup page whose cancel button closes the topmost popup with animation and discards any error
 * from doing so, while the back button keeps the base popup behaviour.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvertenciaTecnicoPage : PopupPage
    {
        #region Constructor
        public AdvertenciaTecnicoPage()
        {
            InitializeComponent();
        }
        #endregion

        #region OverrideMethods
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        #endregion

        #region Events
        private async void BotonCancelar_Clicked(object sender, EventArgs e)
        {
            try
            {
                // PopAsync pops whatever popup is currently on top of the shared popup stack; true
                // requests the closing animation.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception) { }
        }
        #endregion
    }

}
