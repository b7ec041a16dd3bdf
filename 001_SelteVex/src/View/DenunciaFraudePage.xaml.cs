/*
 * Code-behind for a form page that works on a view model taken from the MainViewModel singleton
 * and clears its fields on construction. When the policy field loses focus, the page validates the
 * policy and may replace it with a converted number, keeping the typed value as the previous
 * reference. The map tap for address selection runs only after connectivity, GPS and location
 * permission checks pass. Popup handlers use flags to ignore repeated taps while a push is
 * awaited.
 */
using SelteVex.Behaviors;
using SelteVex.Interfaces;
using SelteVex.ViewModel;
using Plugin.FilePicker.Abstractions;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelteVex.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DenunciaFraudePage : ContentPage
	{
		public DenunciaFraudeViewModel Vm;
		public Plugin.FilePicker.Abstractions.FileData filedata;
		public bool navigated = false;
		public DenunciaFraudePage ()
		{
			InitializeComponent ();
			txtReferenciaAnterior.IsVisible = false;
			lblReferenciaAnterior.IsVisible = false;
			// Vm is shared through the singleton, so LimpiarCampos clears values left over from an
			// earlier use of the same instance.
			Vm = MainViewModel.GetInstance().DenunciaFraudes;
			Vm.LimpiarCampos();

			if (Device.RuntimePlatform != Device.iOS)
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}
			else
			{
				Title = string.Empty;
			}
		}

		private async void EditorPopup(object sender, EventArgs e)
		{
			// ComentEditorPopup stays false while the push is awaited, so a second tap during that
			// time does nothing.
			if (Vm.ComentEditorPopup)
			{
				Vm.ComentEditorPopup = false;
				await PopupNavigation.Instance.PushAsync(new DescDenunciaFraudeEditorPopUpPage(Vm));
				Vm.ComentEditorPopup = true;
			}
		}

		private async void txtPoliza_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				if (!e.IsFocused)
				{
					string polizaAs400 = txtPoliza.Text;
					// When the check passes, the typed value, say A1, moves to the
					// previous-reference field and the number returned by getPolizaAquacis
					// replaces it in txtPoliza.
					bool validPolizaAS400 = await Vm.validarPolizaAs400(txtPoliza.Text);
					if (validPolizaAS400)
					{
						string PolizaAquacis = await Vm.getPolizaAquacis(txtPoliza.Text);
						lblReferenciaAnterior.IsVisible = true;
						txtReferenciaAnterior.IsVisible = true;
						Vm.ShowPopupCambioPolizaPQR(PolizaAquacis);
						txtPoliza.Text = PolizaAquacis;
						txtReferenciaAnterior.Text = polizaAs400;
					}
					else
					{
						txtPoliza.Text = txtPoliza.Text;
						txtReferenciaAnterior.IsVisible = false;
						lblReferenciaAnterior.IsVisible = false;
					}
				}
			}
			catch (Exception)
			{
				// A failure in either service call ends here, and the fields keep whatever state
				// they had.
				await DisplayAlert("Validar Póliza", "No fue posible validar la póliza. Verifique su conexión a internet.", "Aceptar");
			}
		}

		private async void TapGestureRecognizer_OpenMapTapped(object sender, EventArgs e)
		{
			if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
			{
				await DisplayAlert("Conectividad", "Verifique su conexión a internet.", "Aceptar");
				return;
			}
			if(DependencyService.Get<IPermisoGPS>().ActivarGPS())
			{
				var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
				// results stays null when the permission was already granted, so the checked
				// status is used; otherwise the requested result replaces it.
				Dictionary<Permission, PermissionStatus> results = null;
				if(status != PermissionStatus.Granted)
				{
					results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
				}
				if(results != null)
				{
					status = results[Permission.Location];
				}
				if(status == PermissionStatus.Granted)
				{
					try
					{
						Vm.IsRunning = true;
						// Any exception, including the 10-second position timeout, resets
						// IsRunning and opens no map.
						Vm.Posicion = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
						await Navigation.PushAsync(new MapaUbicacionPage(Vm));
						Vm.IsRunning = false;
					}
					catch(Exception)
					{
						Vm.IsRunning = false;
					}
				}
				else
				{
					await DisplayAlert("Acceso a ubicación", "Debe otorgar permisos de acceso a ubicación para seleccionar las direcciones en el mapa.", "Ok");
				}
			}
			else
			{
				DependencyService.Get<IMessage>().LongAlert("Para acceder a la selección de direcciones en el mapa es necesario activar el GPS de su teléfono.");
			}
			
		}

		private void Entry_Focused(object sender, FocusEventArgs e)
		{
			// Focusing this entry drops the focus again at once, so the address can't be typed in
			// directly.
			EntryDireccion.CursorPosition = 0;
			EntryDireccion.Unfocus();
		}

		private async void InfoTelefono_Tapped(object sender, EventArgs e)
		{
			if (navigated)
			{
				return;
			}
			navigated = true;
			await PopupNavigation.Instance.PushAsync(new TooltipPopupPage("Se requiere por lo menos un número de teléfono para contactar y solicitar mas información."));
			navigated = false;
		}
	}
}
