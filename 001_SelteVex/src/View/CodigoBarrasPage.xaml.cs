/*
 * Shows a document's barcode: builds a view model from the document as binding context, copies any
 * barcode text into codigoTexto, and adjusts navigation chrome per platform.
 */
using SelteVex.Model;
using SelteVex.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CodigoBarrasPage : ContentPage
	{
		CodigoBarrasViewModel cbvm;

		public CodigoBarrasPage (Documento Documento)
		{
			InitializeComponent ();
            cbvm = new CodigoBarrasViewModel(Documento);
            BindingContext = cbvm;

            // An empty or null barcode leaves codigoTexto's XAML default untouched.
            if (!string.IsNullOrEmpty(Documento.cd_CodigoBarras))
            {
                codigoTexto.Text = Documento.cd_CodigoBarras;
            }

            // iOS keeps its navigation bar with a blank title; other platforms hide the bar.
            if (Device.RuntimePlatform != Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                Title = string.Empty;
            }
        }
	}
}
