/*
 * Shows the details of one map pin: the constructor starts a background load by the pin's idPunto,
 * and the loader fills the bound text and flag properties as the API result arrives. Each property
 * raises PropertyChanged so the view updates once the asynchronous load completes. The API
 * record's puntodepago value decides which of the service and payment texts are filled.
 * TextoEstadoImagen reports the photo state and is cleared once a photo URL is set.
 */
using SelteVex.CustomRenderers;
using SelteVex.Model;
using SelteVex.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Maps;

namespace SelteVex.ViewModel
{
    public class DetallePinViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Created in the constructor before the load starts, so CargarfotoAsync can use it at
        /// once.
        /// </summary>
        public ApiService apiService { get; set; }

        private string _Foto { get; set; }
        public string Foto
        {
            get { return _Foto; }
            // Raises PropertyChanged on every assignment, including when the value is unchanged.
            set
            {
                if (_Foto != value)
                    _Foto = value;

                this.PropertyChanged?.Invoke
                    (this, new PropertyChangedEventArgs("Foto"));
            }

        }

        private bool _ServicioDisponible { get; set; }
        public bool ServicioDisponible
        {
            get { return _ServicioDisponible; }
            // True only when Servicio holds text beyond its "Servicios: " prefix; set by
            // CargarfotoAsync.
            set
            {
                if (_ServicioDisponible != value)
                    _ServicioDisponible = value;

                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ServicioDisponible"));
            }
        }

        private bool _FormaPagoDisponible { get; set; }
        public bool FormaPagoDisponible
        {
            get { return _FormaPagoDisponible; }
            // True only when FormaPago holds text beyond its "Formas de pago: " prefix; set by
            // CargarfotoAsync.
            set
            {
                if (_FormaPagoDisponible != value)
                    _FormaPagoDisponible = value;

                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FormaPagoDisponible"));
            }
        }



        private string _Servicio { get; set; }
        public string Servicio
        {
            get { return _Servicio; }
            set
            {
                if (_Servicio != value)
                    _Servicio = value;

                this.PropertyChanged?.Invoke
                    (this, new PropertyChangedEventArgs("Servicio"));
            }

        }

        private string _FormaPago { get; set; }
        public string FormaPago
        {
            get { return _FormaPago; }
            set
            {
                if (_FormaPago != value)
                    _FormaPago = value;

                this.PropertyChanged?.Invoke
                    (this, new PropertyChangedEventArgs("FormaPago"));
            }

        }

        private string _IndTipo { get; set; }
        public string IndTipo
        {
            get { return _IndTipo; }
            set
            {
                if (_IndTipo != value)
                    _IndTipo = value;

                this.PropertyChanged?.Invoke
                    (this, new PropertyChangedEventArgs("IndTipo"));
            }

        }

        private string _TextoEstadoImagen { get; set; }
        public string TextoEstadoImagen
        {
            get { return _TextoEstadoImagen; }
            set
            {
                if (_TextoEstadoImagen != value)
                    _TextoEstadoImagen = value;

                this.PropertyChanged?.Invoke
                    (this, new PropertyChangedEventArgs("TextoEstadoImagen"));
            }

        }

        public DetallePinViewModel(CustomPin pin)
        {
            this.apiService = new ApiService();
            // Fire-and-forget async void call: the constructor returns before the details arrive,
            // and exceptions from the load are not observed here.
            CargarfotoAsync(pin.idPunto);
        }

        private async void CargarfotoAsync(int idPunto)
        {
            // Shown until the result decides between a photo and "Foto no disponible".
            this.TextoEstadoImagen = "Cargando foto";
            List<CoordenadaResponseFoto> lstDetallesPinPagosAtencion = await this.apiService.GetDetallesPuntosPagosYAtencion(idPunto);
            // Only the first record is used; an empty list gives null and falls to the "Foto no
            // disponible" branch.
            var DetallesPinPagY = lstDetallesPinPagosAtencion.FirstOrDefault();
            if (DetallesPinPagY != null)
            {
                // 0 fills only services, 1 fills only payment forms, and any other value fills
                // both; a property not filled stays at its previous value.
                if (DetallesPinPagY.puntodepago == 0)
                {
                    Servicio = "Servicios: " + DetallesPinPagY.Servicios;
                    IndTipo = "Centro de atención";
                }
                else if (DetallesPinPagY.puntodepago == 1)
                {
                    FormaPago = "Formas de pago: " + DetallesPinPagY.FormasPago;
                    IndTipo = "Punto de pago";
                }
                else
                {
                    Servicio = "Servicios: " + DetallesPinPagY.Servicios;
                    FormaPago = "Formas de pago: " + DetallesPinPagY.FormasPago;
                    IndTipo = "Punto de pago y centro de atención";
                }

                // A bare prefix means the source field was null or empty, e.g. Servicios null
                // gives "Servicios: " + null = "Servicios: ", so the flag becomes false, as it
                // does when Servicio was never set.
                if (string.IsNullOrEmpty(Servicio) || (Servicio == "Servicios: "))
                {
                    this.ServicioDisponible = false;
                }
                else
                {
                    this.ServicioDisponible = true;
                }

                if (string.IsNullOrEmpty(FormaPago) || (FormaPago == "Formas de pago: "))
                {
                    this.FormaPagoDisponible = false;
                }
                else
                {
                    this.FormaPagoDisponible = true;
                }

                if (DetallesPinPagY.nm_Foto != null)
                {
                    // The photo URL is the configured container URL with nm_Foto appended;
                    // clearing the status text below lets the image replace it.
                    this.Foto = AppConfiguration.UrlContainerPuntosPagoAtencion + DetallesPinPagY.nm_Foto;
                    this.TextoEstadoImagen = "";
                }
                else
                {
                    this.TextoEstadoImagen = "Foto no disponible";
                }

            }
            else
            {
                this.TextoEstadoImagen = "Foto no disponible";
            }

        }
    }

}
