/*
 * Popup page that shows either photo or video source options and takes the caller's view model as
 * its binding context; its button closes the popup with animation.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelecFuenteMediaPage : PopupPage
	{
		public SelecFuenteMediaPage ( string mediaType, Object viewmodel )
		{
			InitializeComponent ();

			// The match is on the exact full type name, so any other view model type leaves
			// BindingContext unassigned.
			switch ( viewmodel.GetType ().ToString () )
			{
				case "SelteVex.ViewModel.DenunciaFraudeViewModel":
					BindingContext = viewmodel as ViewModel.DenunciaFraudeViewModel;
					break;

				case "SelteVex.ViewModel.FormularioReporteDanosViewModel":
					BindingContext = viewmodel as ViewModel.FormularioReporteDanosViewModel;
					break;
			}

			// Any mediaType other than exactly "foto", including null, shows the video options.
			if ( mediaType == "foto" )
			{
				deviceIconVideo.IsVisible = false;
				deviceIconCamara.IsVisible = true;
				FilePicture.IsVisible = true;
				FileVideo.IsVisible = false;

			}
			else
			{
				deviceIconCamara.IsVisible = false;
				deviceIconVideo.IsVisible = true;
				FilePicture.IsVisible = false;
				FileVideo.IsVisible = true;
			}

			


		}
		private async void Button_Clicked ( object sender, EventArgs e )
		{
			await PopupNavigation.Instance.PopAsync ( true );
		}
	}
}
