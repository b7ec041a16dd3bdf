using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Rg.Plugins.Popup.Pages;
using SelteVex.Model;
using SelteVex.View;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Reporte de daños: contacto, dirección y póliza (de los favoritos o digitadas), tipo y
    /// ubicación del daño, descripción y adjuntos, que se suben al contenedor de reportes antes de
    /// registrar el reporte. Una sola instancia, en MainViewModel.FormularioReporteDanos.
    /// </summary>
    public class FormularioReporteDanosViewModel : FormularioAdjuntosViewModel
    {
        public FormularioReporteDanosViewModel()
        {
            LstDirecPuntoRef = new ObservableCollection<ResponseFavorites>();
            LstPolizas = new ObservableCollection<ResponseFavorites2>();
            DatosDelUsuario();
            CargarFavoritos();
        }

        #region Propiedades

        /// <summary>
        /// Direcciones de los favoritos y, al final, "Otra dirección" (Nic "0") para digitarla.
        /// </summary>
        private ObservableCollection<ResponseFavorites> _LstDirecPuntoRef;
        public ObservableCollection<ResponseFavorites> LstDirecPuntoRef
        {
            get { return _LstDirecPuntoRef; }
            set { SetValue(ref _LstDirecPuntoRef, value); }
        }

        /// <summary>
        /// Las pólizas de los mismos favoritos en el mismo orden (la página elige la póliza del
        /// mismo índice que la dirección) y, al final, "Otra póliza" (Nic "0").
        /// </summary>
        private ObservableCollection<ResponseFavorites2> _LstPolizas;
        public ObservableCollection<ResponseFavorites2> LstPolizas
        {
            get { return _LstPolizas; }
            set { SetValue(ref _LstPolizas, value); }
        }

        private string _Dirrecion;
        public string Dirrecion
        {
            get { return _Dirrecion; }
            set { SetValue(ref _Dirrecion, value); }
        }

        private string _TipoDano;
        public string TipoDano
        {
            get { return _TipoDano; }
            set { SetValue(ref _TipoDano, value); }
        }

        /// <summary>
        /// "Predio" o "Sector".
        /// </summary>
        private string _UbicacionDano;
        public string UbicacionDano
        {
            get { return _UbicacionDano; }
            set { SetValue(ref _UbicacionDano, value); }
        }

        private string _DescDano;
        public string DescDano
        {
            get { return _DescDano; }
            set { SetValue(ref _DescDano, value); }
        }

        /// <summary>
        /// Celular del usuario: el teléfono de contacto cuando no se digita otro.
        /// </summary>
        public string NumeroContacto { get; set; }

        #endregion

        public ICommand RegistrarDanoCommand
        {
            get { return new RelayCommand(RegistrarDano); }
        }

        protected override PopupPage ListadoAdjuntos()
        {
            return new ListadoFotosReportePage();
        }

        protected override string Carpeta
        {
            get { return "ReporteDanos"; }
        }

        private void DatosDelUsuario()
        {
            Nombre = string.Join(" ", new[] { App.Nombre, App.Apellidos }.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()));
            Correo = App.CorreoElectronico;
        }

        /// <summary>
        /// Los favoritos del usuario (se consultan si aún no están en App.ListaFavoritos) para
        /// las listas de direcciones y pólizas.
        /// </summary>
        private async void CargarFavoritos()
        {
            List<ResponseFavorites> favoritos = App.ListaFavoritos?.ToList();
            if (favoritos == null || favoritos.Count == 0)
            {
                try
                {
                    favoritos = await apiService.GetFavoritos(App.CorreoElectronico, App.IdUsuarioDnn);
                }
                catch (Exception)
                {
                    // Sin conexión solo quedan las opciones de digitar.
                }
            }
            favoritos = favoritos ?? new List<ResponseFavorites>();

            LstDirecPuntoRef = new ObservableCollection<ResponseFavorites>(favoritos
                .Concat(new[] { new ResponseFavorites { Nic = "0", Direccion = "Otra dirección" } }));
            LstPolizas = new ObservableCollection<ResponseFavorites2>(favoritos
                .Select(f => new ResponseFavorites2 { Nic = f.Nic, Alias = f.Alias, amt_ValorDeuda = f.amt_ValorDeuda })
                .Concat(new[] { new ResponseFavorites2 { Nic = "0", Alias = "Otra póliza" } }));
        }

        /// <summary>
        /// Deja el reporte vacío con los datos del usuario, para el próximo reporte.
        /// </summary>
        public override void LimpiarCampos()
        {
            base.LimpiarCampos();
            Dirrecion = TipoDano = UbicacionDano = DescDano = null;
            DatosDelUsuario();
        }

        /// <summary>
        /// Primer campo requerido que falta, en el orden del formulario; null si está completo.
        /// </summary>
        private string CampoFaltante()
        {
            if (string.IsNullOrWhiteSpace(Nombre))
                return "Debe ingresar sus nombres y apellidos.";
            if (!CorreoValido(Correo))
                return "Debe ingresar un correo electrónico válido.";
            if (string.IsNullOrWhiteSpace(Dirrecion))
                return "Debe seleccionar o digitar la dirección o punto de referencia.";
            if (string.IsNullOrWhiteSpace(Poliza))
                return "Debe seleccionar o digitar la póliza.";
            if (string.IsNullOrWhiteSpace(TipoDano))
                return "Debe seleccionar el tipo de daño.";
            if (string.IsNullOrWhiteSpace(UbicacionDano))
                return "Debe seleccionar la ubicación del daño.";
            if (string.IsNullOrWhiteSpace(DescDano))
                return "Debe ingresar la descripción del daño.";
            return null;
        }

        /// <summary>
        /// Sube los adjuntos y registra el reporte con la posición del teléfono; la respuesta se
        /// muestra como "REPORTADO" y se vuelve a la página anterior con el formulario vacío.
        /// </summary>
        private async void RegistrarDano()
        {
            ReporteDanoResponse respuesta = null;
            bool enviado = await Enviar("Reporte de daños", CampoFaltante(), AppConfiguration.AZURE_STORAGE_BLOB_CONTAINER,
                "No fue posible enviar el reporte. Intente de nuevo.", async anexos =>
            {
                var posicion = await PosicionActual();
                var nombre = PartirNombre(Nombre);
                var reporte = new ReporteDanosModel
                {
                    cd_Nombres = nombre[0],
                    cd_Apellidos = nombre[1],
                    cd_Email = Correo.Trim(),
                    cd_Telefono = string.IsNullOrWhiteSpace(Telefono) ? NumeroContacto : Telefono.Trim(),
                    cd_Direccion = Dirrecion.Trim(),
                    cd_Poliza = Poliza.Trim(),
                    cd_TipoDano = TipoDano,
                    ds_DescripcionDano = DescDano.Trim(),
                    cd_UbicacionDano = UbicacionDano,
                    Latitud = posicion?.Latitude ?? 0,
                    Longitud = posicion?.Longitude ?? 0,
                    Adjunto = anexos.ToArray<object>(),
                    ind_App = true
                };
                respuesta = await apiService.RegistrarReporteDano(reporte, App.CorreoElectronico);
            });
            if (enviado)
            {
                await Application.Current.MainPage.DisplayAlert("REPORTADO", respuesta.Mensaje, "OK");
                LimpiarCampos();
                await App.Navigator.PopAsync();
            }
        }
    }
}
