using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
    /// <summary>
    /// Página donde se muestran los titulos de las noticias y novedades, que luego nos llevará a la informacion 
    /// más detallada de las misma.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticiasNovedadesListaPage : ContentPage
	{
		/// <summary>
		/// Single view model instance serves as the BindingContext for the whole page.
		/// </summary>
		NoticiasNovedadesListaViewModel nnlVm;

		public NoticiasNovedadesListaPage ()
		{
			InitializeComponent ();
            
            //Le digo a la página cuál es su BindingContext:
            nnlVm = new NoticiasNovedadesListaViewModel();
			BindingContext = nnlVm;

            // Outside iOS the navigation bar is hidden; on iOS it stays and only the title is
            // cleared.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Back is intercepted only when the static counter exceeds one; returning true stops
            // the default pop, and PopToRootAsync is not awaited.
            if (App.ContadorMenuHamburguesa > 1)
            {
                Navigation.PopToRootAsync();
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
