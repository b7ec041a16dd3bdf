/*
 * Displays one news item when the page is built: it binds the item as context, fills the title and
 * body labels, shows the date label only for the "Inbox" type, and marks the item as read by
 * passing it to UpdateNoticias.
 */
namespace SelteVex.View
{
    using SelteVex.Model;
    using SelteVex.Services;

    using Xamarin.Forms;
using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticiaNovedadPage
    {
        private DataBaseService dbser;

        public NoticiaNovedadPage(Noticia noticia)
        {
            this.InitializeComponent();

            this.BindingContext = noticia;

            // Only non-iOS platforms hide the navigation bar; on iOS the bar stays, with an empty
            // title.
            if (Device.RuntimePlatform != "iOS")
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                this.Title = string.Empty;
            }

            this.lbTitulo.Text = noticia.ds_Titulo;
            this.lbCuerpo.Text = noticia.ds_Cuerpo;

            if (noticia.nm_TipoNoticia == "Inbox")
            {
                this.lblFecha.IsVisible = true;
            }
            else
            {
                this.lblFecha.IsVisible = false;
            }

            this.dbser = new DataBaseService();
            // The flag is set before the update so the update call receives the read state; this
            // runs on every construction, even for items already read.
            noticia.leida = true;
            this.dbser.UpdateNoticias(noticia);
        }
    }
}
