using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    /// <summary>
    /// Muestra, solo para leer, un texto largo de la PQR consultada (descripción o comentarios).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComentariosEditorPopupViewPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ComentariosEditorPopupViewPage(string titulo, string texto)
        {
            InitializeComponent();
            lblTitulo.Text = titulo;
            ComentariosEditor.Text = texto;
        }

        async void BtnCerrar(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
