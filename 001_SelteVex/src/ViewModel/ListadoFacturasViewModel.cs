/*
 * Lists billing documents for the chosen policies, one page at a time, filtered by status.
 * FiltrarFacturasPoliza overrides the paginated base and is rerun by Refrescar and after grouping
 * or ungrouping. It resolves the policies, calls GetDocumentos with the base's Pagina and
 * Registros, numbers rows, adds favorite aliases and passes the list to ControlarPaginacion. The
 * consultas counter lets only the newest query write results. Other commands call grouping
 * endpoints, navigate with a document parameter or open a PDF URL. The status catalog is fetched
 * once, synchronously, in the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SelteVex.Clases;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Tools;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// "Mis facturas": los documentos de las pólizas elegidas (App.Polizas, "Todas" o "nic1,nic2"),
    /// filtrados por estado y paginados; agrupar, desagrupar, pagar, PDF y volante de pago.
    /// </summary>
    public class ListadoFacturasViewModel : PaginadoViewModel
    {
        #region Atributos

        public ApiService apiService;
        private NavigationService navigationService;
        private MessagingService messagingService;
        /// <summary>
        /// Número de la última consulta: una respuesta de una consulta anterior no pisa la lista.
        /// </summary>
        private int consultas;

        #endregion

        #region Propiedades

        /// <summary>
        /// Agrupar and Desagrupar set this but leave clearing it to the FiltrarFacturasPoliza call
        /// they make at the end.
        /// </summary>
        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { this.SetValue(ref _IsRunning, value); }
        }

        /// <summary>
        /// Each result replaces the whole collection rather than editing it in place.
        /// </summary>
        private ObservableCollection<Documento> _Facturas;
        public ObservableCollection<Documento> Facturas
        {
            get { return _Facturas; }
            set { this.SetValue(ref _Facturas, value); }
        }

        /// <summary>
        /// A null status is sent to the query as 0.
        /// </summary>
        private EstadoDocumento _EstadoDocumento;
        public EstadoDocumento EstadoDocumento
        {
            get { return _EstadoDocumento; }
            set { this.SetValue(ref _EstadoDocumento, value); }
        }

        private bool _IsVisibleSelecPoliz = true;
        public bool IsVisibleSelecPoliz
        {
            get { return _IsVisibleSelecPoliz; }
            set { this.SetValue(ref _IsVisibleSelecPoliz, value); }
        }

        /// <summary>
        /// Copied from App.PolizasStr once, in the constructor. Nothing in this class updates it
        /// afterward.
        /// </summary>
        private string _PolizasStr;
        public string PolizasStr
        {
            get { return _PolizasStr; }
            set { this.SetValue(ref _PolizasStr, value); }
        }

        /// <summary>
        /// Set to the empty-list text after every successful query, even when documents came back.
        /// Replaced with an error text on failure. The constructor's catalog error uses the same
        /// property.
        /// </summary>
        private string _TxtMensaje;
        public string TxtMensaje
        {
            get { return _TxtMensaje; }
            set { this.SetValue(ref _TxtMensaje, value); }
        }

        //Iconos de las convenciones
        public ImageSource FacturaCorriente { get; } = Imagen(Base64StringImages.FacturaCorriente);
        public ImageSource CuponDePago { get; } = Imagen(Base64StringImages.CuponDePago);
        public ImageSource DocumentoPorPagar { get; } = Imagen(Base64StringImages.DocumentoPorPagar);
        public ImageSource CuentaAgrupada { get; } = Imagen(Base64StringImages.CuentaAgrupada);
        public ImageSource DocumentoNoPagable { get; } = Imagen(Base64StringImages.DocumentoNoPagable);
        public ImageSource DocumentoPagado { get; } = Imagen(Base64StringImages.DocumentoPagado);
        public ImageSource ReciboDeCaja { get; } = Imagen(Base64StringImages.ReciboDeCaja);
        public ImageSource PagoEnProceso { get; } = Imagen(Base64StringImages.PagoEnProceso);
        public ImageSource PagoBloqueado { get; } = Imagen(Base64StringImages.PagoBloqueado);
        public ImageSource Mora { get; } = Imagen(Base64StringImages.Mora);

        #endregion

        #region Constructores

        /// <summary>
        /// Los estados del filtro se piden una vez (App.EstadosDocumento) y antes de volver, porque
        /// la página los pone en su selector apenas crea este view model.
        /// </summary>
        public ListadoFacturasViewModel()
        {
            apiService = new ApiService();
            navigationService = new NavigationService();
            messagingService = new MessagingService();
            PolizasStr = App.PolizasStr;
            Facturas = new ObservableCollection<Documento>();

            // Fetched only while App.EstadosDocumento is null. After a failure it stays null, so
            // the next instance tries again.
            if (App.EstadosDocumento == null)
            {
                try
                {
                    // .Result blocks the constructor until the call ends. A service failure
                    // arrives wrapped in an AggregateException, which the general catch handles.
                    App.EstadosDocumento = new ObservableCollection<EstadoDocumento>(Task.Run(() => apiService.GetEstadosDocumento()).Result);
                }
                catch (Exception)
                {
                    TxtMensaje = "No fue posible consultar los estados de los documentos.";
                }
            }
        }

        #endregion

        #region Comandos

        public ICommand RefreshListCommand
        {
            // Each command getter creates a new RelayCommand. The generic ones receive the
            // Documento as the command parameter.
            get { return new RelayCommand(Refrescar); }
        }

        public ICommand AgruparCommand
        {
            get { return new RelayCommand(Agrupar); }
        }

        public ICommand DesagruparCommand
        {
            get { return new RelayCommand(Desagrupar); }
        }

        public ICommand PagarCommand
        {
            get { return new RelayCommand<Documento>(Pagar); }
        }

        public ICommand DescargarPdfCommand
        {
            get { return new RelayCommand<Documento>(DescargarPdf); }
        }

        public ICommand DescargarVolantePagoCommand
        {
            get { return new RelayCommand<Documento>(DescargarVolantePago); }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Consulta la página actual con el filtro actual. "Todas" son las pólizas favoritas del
        /// usuario (se consultan si aún no están en App.ListaFavoritos).
        /// </summary>
        public override async void FiltrarFacturasPoliza()
        {
            // Each call keeps its own number. For example, if calls 1 and 2 overlap and 2 finishes
            // first, call 1 later sees 1 != 2 and returns without touching Facturas or IsRunning.
            int consulta = ++consultas;
            IsRunning = true;
            try
            {
                // Favorites are fetched once and cached app-wide. A failure here goes to the
                // catch.
                if (App.ListaFavoritos == null)
                {
                    App.ListaFavoritos = new ObservableCollection<ResponseFavorites>(await apiService.GetFavoritos(App.CorreoElectronico, App.IdUsuarioDnn));
                }

                // "Todas" becomes the comma-joined NICs of the favorites; for example, NICs 101
                // and 205 give "101,205". Any other value is passed on unchanged.
                string polizas = App.Polizas == "Todas" ? string.Join(",", App.ListaFavoritos.Select(f => f.Nic)) : App.Polizas;
                int estado = EstadoDocumento?.Value ?? 0;
                // El listado con mora se pide cuando el filtro puede mostrar documentos por pagar.
                var documentos = await apiService.GetDocumentos(polizas, estado, Pagina, Registros, estado == 0 || estado == 2);
                if (consulta != consultas)
                {
                    return;
                }

                // Fila numbers start at 0 on each page. Alias comes from the favorite with the
                // same NIC, or is null.
                int fila = 0;
                foreach (var documento in documentos)
                {
                    documento.Fila = fila++;
                    documento.Alias = App.ListaFavoritos.FirstOrDefault(f => f.Nic == documento.NIC)?.Alias;
                }
                Facturas = new ObservableCollection<Documento>(documentos);
                TxtMensaje = "No hay documentos para mostrar.";
                // The selector hands the base the total row count as a double.
                ControlarPaginacion(Facturas, f => Convert.ToDouble(f.num_TotalFilas));
            }
            catch (Exception)
            {
                // A failed query that is no longer the newest also leaves the screen alone.
                if (consulta != consultas)
                {
                    return;
                }
                Facturas = new ObservableCollection<Documento>();
                TxtMensaje = "No fue posible consultar los documentos.";
                // Set here directly because ControlarPaginacion is not reached on failure.
                SinRegistros = true;
            }
            // Only the newest query gets here, so an older one never hides a newer query's
            // indicator.
            IsRunning = false;
        }

        public void Refrescar()
        {
            FiltrarFacturasPoliza();
        }


        /// <summary>
        /// Agrupa en una cuenta los documentos seleccionados (dos o más).
        /// </summary>
        private async void Agrupar()
        {
            // Only documents on the page currently loaded can be selected.
            var seleccionados = Facturas.Where(f => f.Seleccionado).ToList();
            // Returns before IsRunning is set, so no busy indicator is left on.
            if (seleccionados.Count < 2)
            {
                await messagingService.ShowMessage("Agrupar", "Seleccione al menos dos documentos para agrupar.");
                return;
            }

            IsRunning = true;
            try
            {
                // All selected numbers go in one request, comma-joined; for example, "F1,F2".
                var response = await apiService.AgruparDocumentos(new AgruparFacturas
                {
                    documentos = string.Join(",", seleccionados.Select(f => f.NumeroFactura)),
                    uid_Contrato = AppConfiguration.CONTRATO_JALVETEC,
                    id_UsuarioDNN = App.IdUsuarioDnn
                });
                await messagingService.ShowMessage("Agrupar", response.Message);
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("Error", "No fue posible agrupar los documentos.");
            }
            // Reloads whether grouping succeeded or failed. The reload also clears IsRunning.
            FiltrarFacturasPoliza();
        }

        /// <summary>
        /// Elimina las cuentas agrupadas (CAF) seleccionadas.
        /// </summary>
        private async void Desagrupar()
        {
            // Only selected CAF documents count. Other selected documents are ignored.
            var seleccionados = Facturas.Where(f => f.Seleccionado && f.TipoDocumento == "CAF").ToList();
            if (seleccionados.Count == 0)
            {
                await messagingService.ShowMessage("Desagrupar", "Seleccione la cuenta agrupada que desea desagrupar.");
                return;
            }

            IsRunning = true;
            try
            {
                // One request per grouped account, each answer shown before the next. An exception
                // stops the remaining ones, and those already done stay done.
                foreach (var cuenta in seleccionados)
                {
                    var response = await apiService.DesagruparDocumentos(new DocumentoAgrupado
                    {
                        documentos = cuenta.NumeroFactura,
                        uid_Contrato = AppConfiguration.CONTRATO_JALVETEC,
                        id_UsuarioDNN = App.IdUsuarioDnn
                    });
                    await messagingService.ShowMessage("Desagrupar", response.Message);
                }
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("Error", "No fue posible desagrupar la cuenta.");
            }
            FiltrarFacturasPoliza();
        }

        private async void Pagar(Documento documento)
        {
            // The target page is named by string and receives the document as its parameter.
            await navigationService.NavigateParameter("ProcesoDePagoPage", documento);
        }

        /// <summary>
        /// Abre el PDF del documento: la cuenta agrupada, el recibo de caja, el comprobante de un
        /// documento pagado o la factura.
        /// </summary>
        private async void DescargarPdf(Documento documento)
        {
            // The route is chosen in order: type CAF, then REFA, then Estado "1", otherwise
            // PDF_GET. For example, a CAF with Estado "1" still uses the grouped route.
            string ruta = AppConfiguration.PDF_GET;
            if (documento.TipoDocumento == "CAF")
            {
                ruta = AppConfiguration.PDF_GETAGRUPADA;
            }
            else if (documento.TipoDocumento == "REFA")
            {
                ruta = AppConfiguration.PDF_GETRECIBOCAJA;
            }
            else if (documento.Estado == "1")
            {
                ruta = AppConfiguration.PDF_GETVOLANTEPAGO;
            }

            try
            {
                // The service returns a URL for the route and number, and Device.OpenUri hands it
                // to the system. A malformed URL throws and gets the same error message.
                Device.OpenUri(new Uri(await apiService.GetUrlPdf(ruta, documento.NumeroFactura)));
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("Error", "No fue posible descargar el documento.");
            }
        }

        private async void DescargarVolantePago(Documento documento)
        {
            await navigationService.NavigateParameter("CodigoBarrasPage", documento);
        }

        private static ImageSource Imagen(string base64)
        {
            // Static so the property initializers can call it. The base64 text is decoded into a
            // new MemoryStream each time the image source opens its stream.
            return ImageSource.FromStream(() => new System.IO.MemoryStream(System.Convert.FromBase64String(base64)));
        }

        #endregion
    }
}
