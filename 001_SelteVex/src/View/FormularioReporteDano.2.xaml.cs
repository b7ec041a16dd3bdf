using System;

using Xamarin.Essentials;
using Xamarin.Forms;

using Plugin.Media;
using Plugin.Media.Abstractions;
using SelteVex.ViewModel;
using GalaSoft.MvvmLight.Command;
using SelteVex.Model;
using SelteVex.Presenter;

namespace SelteVex.View
{
    public partial class FormularioReporteDano : ContentPage
    {
        #region Variables
        /// <summary>
        /// This page's bindings go to this instance, separate from the one ReporteDanosMenuPage
        /// stores on MainViewModel.
        /// </summary>
        FormularioReporteDanosViewModel _FormReportDano_vm;
        /// <summary>
        /// ReporteDanosMenuPage reads this to decide whether a new form page may be pushed.
        /// </summary>
        public bool _canClose;
        #endregion

        #region Constructores

        public FormularioReporteDano()
        {
            InitializeComponent();

            
            _FormReportDano_vm = new FormularioReporteDanosViewModel();
            BindingContext = _FormReportDano_vm;
        }
        #endregion

        #region Métodos

        #region Botones
        private async void btnEnviarFormRepDano_Clicked(object sender, EventArgs e)
        {
            var respuesta = await _FormReportDano_vm.CrearReporteDano(sender);

            if (respuesta != null)
            {

                // A Resultado of "1" leaves the user on the form with no alert. Any other result
                // shows the message and closes the page. A null response does nothing.
                if (respuesta.Resultado == "1")
                {
                    return;
                }

                await Application.Current.MainPage.DisplayAlert("REPORTADO", respuesta.Mensaje, "OK");
                await Navigation.PopAsync();
            }

        }



        #endregion

        #region Dispositivo

        /// <summary>
        /// When App.ContadorMenuHamburguesa is above 1, back returns to the start page instead of
        /// popping one level. Returning true suppresses the default pop. PopToRootAsync is not
        /// awaited because this override must return synchronously.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            // Home click 
            if (App.ContadorMenuHamburguesa > 1)
            {
                Navigation.PopToRootAsync();

                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }


        }
        #endregion

        #region Foco Picker

        private void pickerTipoUso_ItemSelected(object sender, EventArgs e)
        {
            var valorSeleccionado = pickerTipoUso.SelectedItem;
            // SelectedItem must equal one of these strings exactly; any other value leaves
            // DestinoServicio unchanged.
            switch (valorSeleccionado)
            {
                case "Residencial":
                    _FormReportDano_vm.ItemFormularioReporteDano.DestinoServicio = _FormReportDano_vm.codigo_residencial;
                    break;
                case "Comercial":
                    _FormReportDano_vm.ItemFormularioReporteDano.DestinoServicio = _FormReportDano_vm.codigo_comercial;
                    break;
                case "Industrial":
                    _FormReportDano_vm.ItemFormularioReporteDano.DestinoServicio = _FormReportDano_vm.codigo_industrial;
                    break;

            }
        }

        #endregion

        #region Camara 
        private async void btnImagen1RepDano_Clicked(object sender, EventArgs e)
        {
            // Each button passes its own photo slot, 1 to 5; the returned status is not used.
            var status = await _FormReportDano_vm.seleccionarFoto(1);

        }

        private async void btnImagen2RepDano_Clicked(object sender, EventArgs e)
        {
            var status = await _FormReportDano_vm.seleccionarFoto(2);

        }

        private async void btnImagen3RepDano_Clicked(object sender, EventArgs e)
        {
            var status = await _FormReportDano_vm.seleccionarFoto(3);

        }

        private async void btnImagen4RepDano_Clicked(object sender, EventArgs e)
        {
            var status = await _FormReportDano_vm.seleccionarFoto(4);

        }

        private async void btnImagen5RepDano_Clicked(object sender, EventArgs e)
        {
            var status = await _FormReportDano_vm.seleccionarFoto(5);

        }

        #endregion

        #endregion
    }

    #region adicionales

    public class RadioButtonViewModel
    {
        public string Title { get; set; }
        public bool Selected { get; set; }
    }

    #endregion

}
