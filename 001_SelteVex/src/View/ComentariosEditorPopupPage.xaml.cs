/*
 * Lets the user edit the Comentarios text of a FormularioPQRViewModel in a popup. The constructor
 * copies the current text into the editor. Accept writes the edited text back and closes the
 * popup, while cancel just closes it.
 */
using SelteVex.ViewModel;
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComentariosEditorPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private FormularioPQRViewModel FormularioPQRViewModelOk;

        public ComentariosEditorPopupPage()
        {
            InitializeComponent();
        }

        public ComentariosEditorPopupPage(FormularioPQRViewModel formularioPQRViewModel)
        {
            InitializeComponent();
            FormularioPQRViewModelOk = formularioPQRViewModel;
            ComentariosEditor.Text = FormularioPQRViewModelOk.Comentarios;
        }

        async void BtnAceptar(object sender, EventArgs e)
        {
            // Only this handler copies the editor text back to the view model, so any edits are
            // kept only on accept.
            FormularioPQRViewModelOk.Comentarios = ComentariosEditor.Text;
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void BtnCancelar(object sender, EventArgs e)
        {
            // Closing without copying leaves the view model's Comentarios unchanged.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
