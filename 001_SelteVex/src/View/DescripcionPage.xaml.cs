/*
 * Displays one ConsejoAhorro, with observacion rendered as HTML and descripcion as the heading,
 * over a new view model; non-iOS platforms hide the navigation bar.
 */
using SelteVex.Model;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DescripcionPage : ContentPage
	{
		private readonly AhorroEnergiaViewModel ahorroEnergiaViewModel;
		
		public DescripcionPage(ConsejoAhorro consejo)
		{
			ahorroEnergiaViewModel = new AhorroEnergiaViewModel();
			// Must run before the label assignments, because the XAML-named fields stay null until
			// it does.
			InitializeComponent();
			BindingContext = ahorroEnergiaViewModel;
			labelHtml.Html = consejo.observacion;
			tituloLbl.Text = consejo.descripcion;

			if (Device.RuntimePlatform != Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, false);
			} else
			{
				Title = string.Empty;
			}
		}
	}
}
