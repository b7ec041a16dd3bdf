/*
 * Builds a payment for one invoice in two stages. InicializarDatosAsync fills the pick lists and
 * prefills the payer fields from App values, stored Preferences and the Documento. PagarPSE then
 * validates those fields and makes three API calls in order. The PagoDocumento in objetoPago is
 * shared between the stages: initialization sets its NumeroDocumento from the factura list, and
 * PagarPSE adds the contract and payer info before registering it. A token cut from the
 * registration reply fetches the payment reference, which goes into the PagoRequest for
 * IniciarPago, and the response is passed to BancoPage through navigation. Every bindable property
 * raises PropertyChanged on each assignment, even when the value is unchanged.
 */
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace SelteVex.ViewModel
{
    /// <summary>
    /// Collects payer details for one invoice and starts a PSE bank transfer. Data loads
    /// asynchronously from the Documento constructor. The parameterless constructor loads no
    /// lists or bill.
    /// </summary>
    public class ProcesoDePagoViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public ApiService apiService;
        public NavigationService navigationService;
        public MessagingService messagingService;
        /// <summary>
        /// Request object shared by both stages. Initialization sets NumeroDocumento, PagarPSE sets
        /// uid_Contrato and userInfo, and the whole object is sent to RegistrarDocumentoPago.
        /// </summary>
        public PagoDocumento objetoPago = new PagoDocumento();
        /// <summary>
        /// Invoice numbers sent with the payment. Each run of InicializarDatosAsync appends the
        /// Documento's number to this list.
        /// </summary>
        public List<long> factura = new List<long>();
        #region Atributos

        private ObservableCollection<TipoPersona> _TipoPersonas;
        private ObservableCollection<Banco> _Bancos;
        private TipoPersona _TipoPersona;
        private Banco _Banco;
        private bool isRun;
        private PagoToXaml _pago;
        private TipoDocumento _TipoDocumentoPagos;
        private ObservableCollection<TipoDocumento> _TiposDocumento;
        private string _NoIdentificacionPagos;
        private string _NombrePagos;
        private string _DireccionPagos;
        private string _TelefonoPagos;

        #endregion
        #region Propiedades
        /// <summary>
        /// InicializarDatosAsync is not run, so factura stays empty and the pick lists, pago and
        /// prefilled fields stay null.
        /// </summary>
        public ProcesoDePagoViewModel()
        {
            apiService = new ApiService();
            navigationService = new NavigationService();
        }

        public ProcesoDePagoViewModel(Documento documento)
        {
            apiService = new ApiService();
            navigationService = new NavigationService();
            InicializarDatosAsync(documento);
        }

        public ObservableCollection<TipoPersona> TipoPersonas
        {
            get { return _TipoPersonas; }
            set
            {
                if (_TipoPersonas != value)
                {
                    _TipoPersonas = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TipoPersonas"));
            }
        }
        public ObservableCollection<Banco> Bancos
        {
            get { return _Bancos; }
            set
            {
                if (_Bancos != value)
                {
                    _Bancos = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Bancos"));
            }
        }
        public TipoPersona TipoPersona
        {
            get { return _TipoPersona; }
            set
            {
                if (_TipoPersona != value)
                {
                    _TipoPersona = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TipoPersona"));
            }
        }
        public Banco Banco
        {
            get { return _Banco; }
            set
            {
                if (_Banco != value)
                {
                    _Banco = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Banco"));

            }
        }
        /// <summary>
        /// Busy flag for the view. Loading and PagarPSE set it to true, and both clear it on every
        /// path that passes validation, whether the call succeeds or throws.
        /// </summary>
        public bool IsRunning
        {
            get { return isRun; }
            set
            {
                if (isRun != value)
                {
                    isRun = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsRunning"));
            }
        }
        /// <summary>
        /// Display summary of the bill. It stays null until the last step of InicializarDatosAsync
        /// succeeds.
        /// </summary>
        public PagoToXaml pago
        {
            get { return _pago; }
            set
            {
                if (_pago != value)
                {
                    _pago = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("pago"));
            }
        }
        /// <summary>
        /// Selected identification type. Its cd_TipoIdentificacion is sent as a string in userInfo
        /// and again in two fields of datosAdicionales.
        /// </summary>
        public TipoDocumento TipoDocumentoPagos
        {
            get { return _TipoDocumentoPagos; }
            set
            {
                if (_TipoDocumentoPagos != value)
                {
                    _TipoDocumentoPagos = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TipoDocumentoPagos"));
            }
        }
        public ObservableCollection<TipoDocumento> TiposDocumento
        {
            get { return _TiposDocumento; }
            set
            {
                if (_TiposDocumento != value)
                {
                    _TiposDocumento = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TiposDocumento"));

            }
        }
        /// <summary>
        /// Prefilled from App.NumeroDocumento. PagarPSE refuses null or empty values.
        /// </summary>
        public string NoIdentificacionPagos
        {
            get { return _NoIdentificacionPagos; }
            set
            {
                if (_NoIdentificacionPagos != value)
                {
                    _NoIdentificacionPagos = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NoIdentificacionPagos"));
            }
        }
        /// <summary>
        /// Prefilled as App.Nombre, a space and App.Apellidos. PagarPSE sends this one value as
        /// both Nombre and Apellido.
        /// </summary>
        public string NombrePagos
        {
            get { return _NombrePagos; }
            set
            {
                if (_NombrePagos != value)
                {
                    _NombrePagos = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NombrePagos"));
            }
        }

        /// <summary>
        /// Prefilled from documento.ds_Direccion, with null turned into "". When the document has
        /// no address, the required-address check stops the payment until the user types one.
        /// </summary>
        public string DireccionPagos
        {
            get { return _DireccionPagos; }
            set
            {
                if(_DireccionPagos != value)
                {
                    _DireccionPagos = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DireccionPagos"));

            }
        }
        /// <summary>
        /// Prefilled from the NumeroCelularRegistro preference. PagarPSE rejects values shorter
        /// than 7 characters, so "300123" (6 characters) is refused.
        /// </summary>
        public string TelefonoPagos
        {
            get { return _TelefonoPagos; }
            set
            {
                if (_TelefonoPagos != value)
                {
                    _TelefonoPagos = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TelefonoPagos"));
            }
        }

        #endregion

        #region Comandos
        /// <summary>
        /// A new RelayCommand is built on each get. It has no CanExecute, so all checks happen
        /// inside PagarPSE.
        /// </summary>
        public System.Windows.Input.ICommand PagarPSECommand { get { return new RelayCommand(PagarPSE); } }
        /// <summary>
        /// Checks the fields in a fixed order and shows one alert for the first failure, returning
        /// before any network call and before IsRunning is set. Only after every check passes does
        /// it register the payment, read the token, fetch the reference and start the transfer.
        /// </summary>
        private async void PagarPSE()
        {
            if (this.TipoDocumentoPagos == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Es necesario seleccionar el tipo de documento.");
                return;
            }
            if (this.NoIdentificacionPagos == null || this.NoIdentificacionPagos == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Es necesario ingresar el numero de documento.");
                return;
            }
            if (this.NombrePagos == null || this.NombrePagos == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Es necesario ingresar un nombre.");
                return;
            }



            // Tested before the two single checks, so when both are missing the user gets one
            // combined message rather than only the bank message.
            if (this.Banco == null & this.TipoPersona == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Es necesario seleccionar el banco y el tipo de persona.");
                return;

            }

            if (this.Banco == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Es necesario seleccionar el banco.");
                return;
            }
            if (this.TipoPersona == null)
            {
                DependencyService.Get<IMessage>().LongAlert("Es necesario seleccionar tipo de persona.");
                return;
            }

            if (this.DireccionPagos == null || this.DireccionPagos == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Es necesario ingresar una dirección.");
                return;
            }


            // Only null, empty or short values are refused; the length counts characters, and
            // non-digits are not checked.
            if (this.TelefonoPagos == null || this.TelefonoPagos == "" || this.TelefonoPagos.Length < 7)
            {
                DependencyService.Get<IMessage>().ShortAlert("Ingrese un numero valido.");
                return;
            }

            this.IsRunning = true;
            this.objetoPago.uid_Contrato = AppConfiguration.CONTRATO_JALVETEC;
            // The email comes from App.CorreoElectronico, not from a form field.
            // tipo_identificacion is the string form of the selected type's code.
            this.objetoPago.userInfo = new UserInfo
            {
                num_identificacion = this.NoIdentificacionPagos,
                Nombre = this.NombrePagos,
                correo = App.CorreoElectronico,
                Apellido = this.NombrePagos,
                tipo_identificacion = this.TipoDocumentoPagos.cd_TipoIdentificacion.ToString(),
                Direccion = this.DireccionPagos,
                Telefono = this.TelefonoPagos
            };

            // A failed call, a reply without a token or an unreadable bank code ends in the same
            // error message, and the busy indicator is cleared below.
            try
            {
                // Null or empty replies go to the else branch, which shows the error alert without
                // throwing.
                string respuesta = await apiService.RegistrarDocumentoPago(objetoPago);

                if (!string.IsNullOrEmpty(respuesta))
                {
                    // The token is the second-to-last '/' segment, so a trailing slash matters:
                    // "a/b/xyz/" splits into "a", "b", "xyz", "" and yields "xyz". A response with
                    // no '/' makes the index -1 and throws, which ends in the catch below.
                    string[] respuestaToken = respuesta.Split('/');
                    string token = respuestaToken[respuestaToken.Length - 2];
                    // The token is kept on App.ReferenciaPago and is also the key for the lookup
                    // below.
                    App.ReferenciaPago = token;



                    // DetallePago.ReferenciaPago from this reply is the reference sent to the
                    // gateway. A null reply or DetallePago throws into the catch.
                    Pago referenciaPago = await apiService.ObtenerInformacionPago(token);


                    // CodigoBancoSeleccionado uses int.Parse, so a non-numeric cd_Banco throws here
                    // (to the catch below) before IniciarPago is called.
                    PagoRequest pagoRequest = new PagoRequest
                    {
                        Contrato = AppConfiguration.CONTRATO_JALVETEC,
                        Gateway = "PSE",
                        ReferenciaPago = referenciaPago.DetallePago.ReferenciaPago,
                        datosAdicionales = new DatosAdicionales
                        {
                            CodigoBancoSeleccionado = int.Parse(Banco.cd_Banco),
                            NombreBancoSeleccionado = Banco.nm_Banco,
                            TipoPersonaSeleccionado = TipoPersona.Value.ToString(),
                            TipoDocumento = this.TipoDocumentoPagos.cd_TipoIdentificacion.ToString(),
                            TipoDeIdentificacion = TipoDocumentoPagos.cd_TipoIdentificacion.ToString(),
                            NoIdentificacion = this.NoIdentificacionPagos,
                            Nombre = this.NombrePagos,
                            Direccion = this.DireccionPagos,
                            Telefono = this.TelefonoPagos
                        }
                    };
                    pagoRequest.ReferenciaPago = referenciaPago.DetallePago.ReferenciaPago;

                    // The gateway response object is passed as the navigation parameter for
                    // BancoPage.
                    PagoResponse response = await apiService.IniciarPago(pagoRequest);
                    await navigationService.NavigateParameter("BancoPage", response);
                    this.IsRunning = false;

                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Ocurrio un error al iniciar el pago de esta factura, por favor contacte a soporte.");
                }
            }
            catch (Exception)
            {
                DependencyService.Get<IMessage>().ShortAlert("Ocurrio un error al iniciar el pago de esta factura, por favor contacte a soporte.");
            }
            this.IsRunning = false;
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Runs as async void from the constructor, so the constructor returns before the lists and
        /// defaults are filled. Any exception stops the remaining steps and is caught: the busy
        /// indicator is cleared and a message is shown.
        /// </summary>
        public async void InicializarDatosAsync(Documento documento)
        {
            try
            {
                this.IsRunning = true;
                // New empty collections are assigned before the awaits, so bindings already have
                // lists. Items are then added into these same instances and arrive through
                // collection change events.
                TipoPersonas = new ObservableCollection<TipoPersona>();
                Bancos = new ObservableCollection<Banco>();
                TiposDocumento = new ObservableCollection<TipoDocumento>();
                this.NoIdentificacionPagos = App.NumeroDocumento;
                this.NombrePagos = App.Nombre+" "+App.Apellidos;

                // The two calls run one after the other. GetDatosInicialesPSE returns a mixed
                // list, and each typed list is picked out by its runtime type. If one is missing,
                // Find returns null, the foreach over it throws, and control moves to the catch.
                var ListaCompuesta = await apiService.GetDatosInicialesPSE();
                var TipoDocs = await apiService.GetTipoDocumento();
                if (ListaCompuesta.Count != 0)
                {
                    List<TipoPersona> tipoPersonas = (List<TipoPersona>)ListaCompuesta.Find(x => x is List<TipoPersona>);
                    // This local Bancos hides the property of the same name, which is why the loop
                    // below adds through this.Bancos.
                    List<Banco> Bancos = (List<Banco>)ListaCompuesta.Find(x => x is List<Banco>);
                    foreach (TipoPersona tipopersona in tipoPersonas)
                    {
                        TipoPersonas.Add(tipopersona);
                    }
                    foreach (Banco banco in Bancos)
                    {
                        this.Bancos.Add(banco);
                    }

                }
                if (TipoDocs.items.Count != 0)
                {
                    foreach (TipoDocumento tipoDocumento in TipoDocs.items)
                    {
                        // Document types whose code is "SDD" are left out of the pick list.
                        if (tipoDocumento.cd_TipoIdentificacion != "SDD")
                        {
                            TiposDocumento.Add(tipoDocumento);
                        }

                    }
                }
                #region Logica de Pagos PSE

                string valTipoDocumento = "";
                string valcelular = "";

                // Each preference is read with "" as its default, and a null or empty stored value
                // becomes "".
                string valtipoDocumento = string.IsNullOrEmpty(Preferences.Get("TipoDocumento", valTipoDocumento)) ? "" : Preferences.Get("TipoDocumento", valTipoDocumento);
                string valcelularregistro = string.IsNullOrEmpty(Preferences.Get("NumeroCelularRegistro", valcelular)) ? "" : Preferences.Get("NumeroCelularRegistro", valcelular);
                string valdireccion = string.IsNullOrEmpty(documento.ds_Direccion) ? "" : documento.ds_Direccion;

                this.DireccionPagos = valdireccion;
                // Convert.ToInt32 throws on a non-numeric stored value. The rest of initialization
                // is then skipped, so factura, objetoPago.NumeroDocumento and pago are not set.
                int tipoPrueba = string.IsNullOrEmpty(valtipoDocumento) ? 0 : Convert.ToInt32(valtipoDocumento);

                // Selects the first type whose Value equals tipoPrueba, so a stored "3" looks for
                // Value 3. With no match, or no stored type, the field stays null and PagarPSE
                // asks the user to choose.
                this.TipoDocumentoPagos = string.IsNullOrEmpty(valtipoDocumento) ? null : TiposDocumento.Where(x => x.Value.Equals(tipoPrueba)).FirstOrDefault();
                this.TelefonoPagos = valcelularregistro;

                // long.Parse throws on an empty or non-numeric NumeroFactura, which sends control
                // to the catch before the request and the bill summary are set.
                this.factura.Add(long.Parse(documento.NumeroFactura));
                // objetoPago refers to this same list, so anything added to factura later is in
                // the request too.
                this.objetoPago.NumeroDocumento = factura;
                #endregion

                // The tax fields are fixed at zero, so net, total and ValorTotal all equal
                // documento.Valor, and ValorString is their formatted text.
                this.pago = new PagoToXaml()
                {
                    NombreCompleto  = App.Nombre + " "+App.Apellidos,
                    TipoIdentificacion = App.TipoDocumento.ToString(),
                    NumeroIdentificacion = App.NumeroDocumento,
                    Usuario = App.NIC,
                    Correo = App.CorreoElectronico,
                    DireccionIP = "",
                    EstadoPago = 0,
                    Finalizado = false,
                    ValorNeto = documento.Valor,
                    IVADetallePago = 0.00,
                    TotalPagar = documento.Valor,
                    ValorNetoFormato = documento.ValorString,
                    IVAFormatoDetallePago = "$0.00",
                    TotalPagarFormato = documento.ValorString,
                    ConceptoGeneral = "Pago documento: " + documento.NumeroFactura,
                    ReferenciaPago = "",
                    ValorTotal = documento.Valor,
                    IVA = 0.00,
                    ValorTotalFormato = documento.ValorString,
                    IVAFormato = "$0.00",
                    Concepto = "Pago documento: " + documento.NumeroFactura,
                };
                this.IsRunning = false;
            }
            catch (Exception)
            {
                this.IsRunning = false;
                DependencyService.Get<IMessage>().ShortAlert("Ocurrio un error al cargar los datos del pago de esta factura, por favor contacte a soporte.");
            }

        }
        #endregion


    }
}
