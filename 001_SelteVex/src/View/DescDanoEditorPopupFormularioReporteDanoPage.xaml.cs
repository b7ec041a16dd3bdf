/*
 * A popup for editing the DescDano text of a FormularioReporteDanosViewModel: the editor opens
 * with the current value, Aceptar writes the edited text back and closes, and Cancelar closes
 * without changing it.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteVex.ViewModel;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DescDanoEditorPopupFormularioReporteDanoPage : PopupPage
    {
        /// <summary>
        /// Set only by the constructor that takes a view model, which fills the editor from it and
        /// receives the accepted text.
        /// </summary>
        FormularioReporteDanosViewModel FormularioReporteDanosViewModelOk;
        public DescDanoEditorPopupFormularioReporteDanoPage()
        {
            InitializeComponent();


        }

        public DescDanoEditorPopupFormularioReporteDanoPage(FormularioReporteDanosViewModel formularioReporteDanosViewModel)
        {
            InitializeComponent();
            FormularioReporteDanosViewModelOk = formularioReporteDanosViewModel;
            ComentariosEditor.Text = FormularioReporteDanosViewModelOk.DescDano;
        }

        async void BtnAceptar(object sender, EventArgs e)
        {
            // The text is copied only here, so edits made in the editor are dropped when the popup
            // is cancelled.
            FormularioReporteDanosViewModelOk.DescDano = ComentariosEditor.Text;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
        async void BtnCancelar(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
