	/*
	 * Collects a birth date as separate day, month and year entries, rejects unparsable or future
	 * dates with an alert, and otherwise writes the date into the shared RegistroViewModel
	 * instance and closes the popup. Typing two digits in day or month moves focus to the next
	 * entry, and cancel closes without changing anything.
	 */
	using SelteVex.ViewModel;
	using Rg.Plugins.Popup.Pages;
	using Rg.Plugins.Popup.Services;
	using System;

	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	namespace SelteVex.View
	{
		[XamlCompilation(XamlCompilationOptions.Compile)]
		public partial class FechaInputPopUp : PopupPage
		{
			public FechaInputPopUp()
			{
				InitializeComponent();
			}

			private async void Aceptar_Clicked(object sender, EventArgs e)
			{
				try
				{
					// int.Parse on empty or non-numeric text and the DateTime constructor on
					// impossible dates such as month 13 both throw, which lands in the catch
					// below.
					var fecha = new DateTime(int.Parse(AnioEntry.Text), int.Parse(MesEntry.Text), int.Parse(DiaEntry.Text));

					if(fecha > DateTime.Now)
					{
						await DisplayAlert("Información", "La fecha ingresada no puede ser mayor a la actual.", "Ok");
						return;
					}
					
					RegistroViewModel.GetInstance().FechaNacimiento = fecha.ToString("MM/dd/yyyy");

					RegistroViewModel.GetInstance().FechaNacimientoSelected = true;

					await PopupNavigation.Instance.PopAsync(true);
				}
				catch (Exception)
				{
					await DisplayAlert("Información", "La fecha ingresada es incorrecta.", "Ok");
				}
			}

			private void Dia_TextChanged(object sender, TextChangedEventArgs e)
			{
				if (DiaEntry.Text.Length == 2)
				{
					MesEntry.Focus();
				}
			}

			private void Mes_TextChanged(object sender, TextChangedEventArgs e)
			{
				if (MesEntry.Text.Length == 2)
				{
					AnioEntry.Focus();
				}
			}

			private async void Cancelar(object sender, EventArgs e)
			{
				await PopupNavigation.Instance.PopAsync(true);
			}
		}
	}
