using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Rg.Plugins.Popup.Pages;
using SelteVex.Model;
using SelteVex.View;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Denuncia de fraude: contacto, póliza, descripción, ubicación escogida en el mapa y adjuntos,
    /// que se suben al contenedor de denuncias antes de registrar la denuncia. Una sola instancia,
    /// en MainViewModel.DenunciaFraudes.
    /// </summary>
    public class DenunciaFraudeViewModel : FormularioAdjuntosViewModel
    {
        private string _DescDenunciaFraude;
        public string DescDenunciaFraude
        {
            get { return _DescDenunciaFraude; }
            set { SetValue(ref _DescDenunciaFraude, value); }
        }

        /// <summary>
        /// La ubicación escogida en el mapa; vacía mientras no se ha escogido.
        /// </summary>
        private string _Direccion;
        public string Direccion
        {
            get { return _Direccion; }
            set { SetValue(ref _Direccion, value); }
        }

        public double Latitud { get; set; }

        public double Longitud { get; set; }

        /// <summary>
        /// Posición del GPS con la que se abre el mapa.
        /// </summary>
        public Plugin.Geolocator.Abstractions.Position Posicion { get; set; }

        public ICommand RegistrarFraudeCommand
        {
            get { return new RelayCommand(RegistrarFraude); }
        }

        protected override PopupPage ListadoAdjuntos()
        {
            return new ListadoFotosDenunciaFraudePage();
        }

        protected override string Carpeta
        {
            get { return "DenunciaFraude"; }
        }

        public override void LimpiarCampos()
        {
            base.LimpiarCampos();
            DescDenunciaFraude = Direccion = null;
            Latitud = Longitud = 0;
        }

        /// <summary>
        /// Primer campo requerido que falta, en el orden del formulario; null si está completo.
        /// </summary>
        private string CampoFaltante()
        {
            if (!CorreoValido(Correo))
                return "Debe ingresar un correo electrónico válido.";
            if (string.IsNullOrWhiteSpace(Telefono))
                return "Debe ingresar un número de teléfono.";
            if (string.IsNullOrWhiteSpace(DescDenunciaFraude))
                return "Debe ingresar la descripción y ubicación del fraude.";
            if (string.IsNullOrWhiteSpace(Direccion))
                return "Debe seleccionar la ubicación del fraude en el mapa.";
            return null;
        }

        /// <summary>
        /// Sube los adjuntos, registra la denuncia con sus anexos y muestra la respuesta; si todo
        /// sale bien deja el formulario vacío.
        /// </summary>
        private async void RegistrarFraude()
        {
            string mensaje = null;
            bool enviado = await Enviar("Denuncia de fraudes", CampoFaltante(), AppConfiguration.AZURE_STORAGE_BLOB_CONTAINER_DENUNCIAS,
                "No fue posible enviar la denuncia. Intente de nuevo.", async anexos =>
            {
                var nombre = PartirNombre(Nombre);
                var denuncia = new DenunciaFraude
                {
                    cd_Nombres = nombre[0],
                    cd_Apellidos = nombre[1],
                    cd_Email = Correo.Trim(),
                    cd_Telefono = Telefono.Trim(),
                    ds_Descripcion = DescDenunciaFraude.Trim(),
                    cd_poliza = Poliza?.Trim(),
                    Latitud = Latitud,
                    Longitud = Longitud,
                    Adjunto = anexos.ToArray()
                };
                mensaje = await apiService.RegistrarDenunciaFraude(denuncia, App.CorreoElectronico);
            });
            if (enviado)
            {
                await messagingService.ShowMessage("Denuncia de fraudes", mensaje);
                LimpiarCampos();
            }
        }
    }
}
