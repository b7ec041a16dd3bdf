/*
 * Builds a page that starts a report either by nearby address or by NIC, and opens social links
 * from tap gestures. The address path checks in order: the GPS service through IPermisoGPS, then
 * the location permission, and only then pushes DireccionViviendaReporte. Failures end in an alert
 * or a long toast message.
 */
using System;

using SelteVex.Interfaces;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReporteDanoPorPage : ContentPage
	{
		public ReporteDanoPorPage ()
		{
			InitializeComponent();
			// Non-iOS platforms hide the navigation bar; iOS keeps it but clears the title.
			if (Device.RuntimePlatform != Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}
			else
			{
				this.Title = string.Empty;
			}

		}

		private async void OnDireccionImagenTapAsync(object sender, EventArgs e)
		{
			var Gps = DependencyService.Get<IPermisoGPS>();
			// When ActivarGPS returns false, no permission check or prompt happens; only the toast
			// is shown.
			if (Gps.ActivarGPS())
			{
				var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
				if (status != PermissionStatus.Granted)
				{
					var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
					// A null result leaves the earlier status, so navigation is refused and the
					// alert appears.
					if (results != null)
					{
						status = results[Permission.Location];
					}
				}
				if (status == PermissionStatus.Granted)
				{
					await App.Navigator.PushAsync(new DireccionViviendaReporte());
				}
				else
				{
					await DisplayAlert("Acceso a ubicación", "Debe otorgar permisos de acceso a ubicación para ver las direcciones cercanas", "Ok");
				}
			}
			else
			{
				DependencyService.Get<IMessage>().LongAlert("Para acceder a las direcciones cercanas es necesario activar el GPS de su teléfono");
			}
		}

		private async void OnNICImagenTapAsync(object sender, EventArgs e)
		{
			// Errors from the push are shown as a toast rather than escaping this async void
			// handler.
			try
			{
				await App.Navigator.PushAsync(new ReporteDanosNICPage());
			}
			catch(Exception ex)
			{
				DependencyService.Get<IMessage>().LongAlert(ex.Message);
			}
		}

		void OnTapGestureRecognizerTappedFacebook(object sender, EventArgs e)
		{
			// The System.Uri constructor throws if the configured value is not a valid absolute
			// URI.
			Device.OpenUri(new System.Uri(AppConfiguration.urlFacebook));
		}

		void OnTapGestureRecognizerTappedTwitter(object sender, EventArgs e)
		{
			Device.OpenUri(new System.Uri(AppConfiguration.urlTwitter));
		}
	}
}
