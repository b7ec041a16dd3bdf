/*
 * Pop-up editor for the fraud report description: the constructor copies the view model's text
 * into the editor, accepting writes the edited text back before closing, and cancelling closes
 * without writing. On appearing, narrow screens get a smaller label font.
 */
using SelteVex.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DescDenunciaFraudeEditorPopUpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// View model shared between the constructor, which reads the description, and the accept
        /// handler, which writes it back.
        /// </summary>
        private DenunciaFraudeViewModel denunciaFraudeViewModelOk;

        public DescDenunciaFraudeEditorPopUpPage()
        {
            InitializeComponent();
        }

        public DescDenunciaFraudeEditorPopUpPage(DenunciaFraudeViewModel denunciaFraudeViewModel)
        {
            InitializeComponent();
            denunciaFraudeViewModelOk = denunciaFraudeViewModel;
            ComentariosEditor.Text = denunciaFraudeViewModelOk.DescDenunciaFraude;
        }

        private async void BtnAceptar(System.Object sender, EventArgs e)
        {
            // The only place an edit reaches the view model.
            denunciaFraudeViewModelOk.DescDenunciaFraude = ComentariosEditor.Text;
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void BtnCancelar(System.Object sender, EventArgs e)
        {
            // The view model keeps its previous description, since the editor's text is never
            // copied.
            await PopupNavigation.Instance.PopAsync(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Screens 320 units wide or narrower get label font size 16. Before its first layout the
            // pop-up has no width yet (-1), so the page beneath it gives the screen's width.
            if ((this.Width > 0 ? this.Width : Application.Current.MainPage.Width) <= 320)
            {
                lblDescripcionFraude.FontSize = 16;
            }
        }
    }
}
