/*
 * Loads a user's payment history from the API one page at a time and exposes it, plus bank and
 * transaction-state lists, as bindable properties with paging and empty-result flags. The
 * constructor loads banks, states and the first page together and blocks until all three finish.
 * Every history load goes through GetHistorial: it builds one shared query object from the filter
 * properties, merges the results of one or two API calls, publishes them to App.HistorialPagos and
 * then recomputes the paging flags. FiltrarPorEstado narrows that published page locally, or
 * reloads from the API when the "all" state is chosen.
 */
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Tools;
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelteVex.ViewModel
{
    public class HistorialPagoViewModel : BaseViewModel
    {
        /// <summary>
        /// Marker for "all states". It is added as the first picker entry, and GetHistorial turns
        /// it into a null state filter.
        /// </summary>
        private readonly string TODOS = "TODOS";

        #region Atributos

        public ApiService apiService;

        /// <summary>
        /// Created on the first GetHistorial call and then reused, with every field overwritten on
        /// each load.
        /// </summary>
        public ConsultaHistorial ConsultaHist;

        /// <summary>
        /// Stays true while GetHistorial runs. Any call that arrives meanwhile returns at once
        /// without loading.
        /// </summary>
        private bool isRefrescar;

        #endregion


        #region Propiedades

        private bool _SinRegistros;
        public bool SinRegistros
        {
            get { return _SinRegistros; }
            set { this.SetValue(ref _SinRegistros, value); }
        }

        private bool _SinRegistrosMostrar;
        public bool SinRegistrosMostrar
        {
            get { return _SinRegistrosMostrar; }
            set { this.SetValue(ref _SinRegistrosMostrar, value); }
        }

        private bool _Next;
        public bool Next
        {
            get { return _Next; }
            set { this.SetValue(ref _Next, value); }
        }

        private bool _Previous;
        public bool Previous
        {
            get { return _Previous; }
            set { this.SetValue(ref _Previous, value); }
        }

        private ObservableCollection<Item> _HistorialPagos;
        public ObservableCollection<Item> HistorialPagos
        {
            get { return _HistorialPagos; }
            set { this.SetValue(ref _HistorialPagos, value); }
        }

        private ObservableCollection<Banco> _BancosPicker;
        public ObservableCollection<Banco> BancosPicker
        {
            get { return _BancosPicker; }
            set { this.SetValue(ref _BancosPicker, value); }
        }

        private ObservableCollection<EstadoTransaccion> _EstadosPicker;
        public ObservableCollection<EstadoTransaccion> EstadosPicker
        {
            get { return _EstadosPicker; }
            set { this.SetValue(ref _EstadosPicker, value); }
        }

        private string _BancoSelected;
        public string BancoSelected
        {
            get { return _BancoSelected; }
            set { this.SetValue(ref _BancoSelected, value); }
        }

        private string _nm_BancoSelected;
        public string nm_BancoSelected
        {
            get { return _nm_BancoSelected; }
            set { this.SetValue(ref _nm_BancoSelected, value); }
        }

        private string _EstadoSelected;
        public string EstadoSelected
        {
            get { return _EstadoSelected; }
            set { this.SetValue(ref _EstadoSelected, value); }
        }

        private DateTime? _FechainicialFilter;
        public DateTime? FechainicialFilter
        {
            get { return _FechainicialFilter; }
            set { this.SetValue(ref _FechainicialFilter, value); }
        }

        private DateTime? _FechaFinalFilter;
        public DateTime? FechaFinalFilter
        {
            get { return _FechaFinalFilter; }
            set { this.SetValue(ref _FechaFinalFilter, value); }
        }

        /// <summary>
        /// FechaInicialMaxima and FechaFinalMinima start at the outer limits of DateTime.
        /// </summary>
        private DateTime _FechaInicialMaxima;
        public DateTime FechaInicialMaxima
        {
            get { return _FechaInicialMaxima; }
            set { this.SetValue(ref _FechaInicialMaxima, value); }
        }

        private DateTime _FechaFinalMinima;
        public DateTime FechaFinalMinima
        {
            get { return _FechaFinalMinima; }
            set { this.SetValue(ref _FechaFinalMinima, value); }
        }

        private DateTime _FechaInicial;
        public DateTime FechaInicial
        {
            get { return _FechaInicial; }
            set { this.SetValue(ref _FechaInicial, value); }
        }

        /// <summary>
        /// Pagina is 1-based and Registros is the page size. Both go to the API as strings.
        /// </summary>
        private short _Pagina;
        public short Pagina
        {
            get { return _Pagina; }
            set { this.SetValue(ref _Pagina, value); }
        }

        private short _Registros;
        public short Registros
        {
            get { return _Registros; }
            set { this.SetValue(ref _Registros, value); }
        }

        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { this.SetValue(ref _IsRunning, value); }
        }

        #endregion


        #region Constructores

        public HistorialPagoViewModel()
        {
            this.apiService = new ApiService();

            this.Pagina = 1;
            this.Registros = 10;
            this.FechaInicialMaxima = DateTime.MaxValue;
            this.FechaFinalMinima = DateTime.MinValue;

            // The three loads start on thread-pool threads in parallel. Wait() keeps the
            // constructor from returning until all of them finish, so the pickers and first page
            // are set once construction ends.
            Task.WhenAll(Task.Run(() => this.GetBancos()),
                         Task.Run(() => this.GetEstadosTransacciones()),
                         Task.Run(() => this.GetHistorial())).Wait();
        }

        #endregion


        #region Comandos

        public ICommand RefreshListCommand
        {
            get
            {
                return new RelayCommand(() => Refrescar());
            }
        }

        public ICommand PreviousPageCommand
        {
            get
            {
                return new RelayCommand(() => PreviousPage());
            }
        }

        public ICommand NextPageCommand
        {
            get
            {
                return new RelayCommand(() => NextPage());
            }
        }

        #endregion


        #region Funciones

        /// <summary>
        /// Declared async void, so callers such as PreviousPage and NextPage cannot wait for the
        /// reload to finish.
        /// </summary>
        public async void Refrescar()
        {
            await GetHistorial();
        }

        private void PreviousPage()
        {
            // Page 1 is the lower bound, so the page number never drops below 1.
            if (this.Pagina == 1)
            {
                return;
            }
            else
            {
                this.Pagina -= 1;
                Refrescar();
            }
        }

        /// <summary>
        /// This does not check the page count itself. The upper limit shows up only in the Next
        /// flag that ControlarPaginacion sets after each load.
        /// </summary>
        private void NextPage()
        {
            this.Pagina += 1;
            Refrescar();
        }

        #endregion


        #region Métodos

        public void ControlarPaginacion()
        {
            // Previous is enabled on every page after the first.
            if (this.Pagina == 1)
            {
                Previous = false;
            }
            else
            {
                Previous = true;
            }

            if (HistorialPagos.Count() != 0)
            {
                // The page count comes from the largest num_TotalFilas: the e-mail and the document
                // queries each carry their own total, and the longer one decides. For example, 23
                // rows with Registros 10 gives Ceiling(2.3) = 3 pages, so Next stays enabled on
                // pages 1 and 2 only.
                var TotalPaginas = Math.Ceiling(Convert.ToDouble(HistorialPagos.Max(x => x.num_TotalFilas)) / Convert.ToDouble(this.Registros));
                // The values are converted to double so the division is not integer division.
                // Pagina 3 of 3 pages gives 3 < 3, which is false, so Next turns off.
                if (Convert.ToDouble(this.Pagina) < TotalPaginas)
                {
                    Next = true;
                }
                else
                {
                    Next = false;
                }
                SinRegistros = false;
            }
            else
            {
                // With an empty page, Next keeps whatever value it had from the previous load.
                SinRegistros = true;
            }
        }

        public async Task GetBancos()
        {
            string url = AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimiento + AppConfiguration.GET_BANCOS;

            var response = await this.apiService.Get<responseBanco>(url);

            // When the call fails, BancosPicker keeps its earlier value, which is null before the
            // first successful load.
            if (response.IsSuccess)
            {
                this.BancosPicker = new ObservableCollection<Banco>(response.Data.data);
            }
        }

        public async Task GetEstadosTransacciones()
        {
            string url = AppConfiguration.ApiHostMitevik + AppConfiguration.AppNameJalvetecMantenimiento + AppConfiguration.GET_ESTADOS_TRANSACCIONES;

            var response = await this.apiService.Get<ResponseTransaccion>(url);

            if (response.IsSuccess)
            {
                // The "all" entry goes at index 0 so it appears first in the picker.
                response.Data.data.Insert(0, new EstadoTransaccion { Key = TODOS, Value = TODOS });

                this.EstadosPicker = new ObservableCollection<EstadoTransaccion>(response.Data.data);
            }
        }

        public async Task GetHistorial()
        {
            if (!isRefrescar)
            {
                this.IsRunning = true;
                isRefrescar = true;

                string dt_Inicial = "";
                string dt_Final = "";

                if (this.FechainicialFilter.HasValue)
                {
                    // The nullable date goes through its culture-formatted text and is parsed
                    // back. It is then written in the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss. A
                    // missing date is sent as an empty string.
                    dt_Inicial = DateTime.Parse(FechainicialFilter.ToString()).ToString("s");
                }

                if (this.FechaFinalFilter.HasValue)
                {
                    dt_Final = DateTime.Parse(FechaFinalFilter.ToString()).ToString("s");
                }

                if (this.ConsultaHist == null)
                {
                    this.ConsultaHist = new ConsultaHistorial();
                }

                this.ConsultaHist.PassPOL = AppConfiguration.PASS_POL;
                this.ConsultaHist.cd_Banco = this.BancoSelected;
                this.ConsultaHist.cd_Contrato = AppConfiguration.CONTRATO_JALVETEC;
                this.ConsultaHist.cd_EstadoTransaccion = this.EstadoSelected;
                this.ConsultaHist.cd_Usuario = App.CorreoElectronico;
                this.ConsultaHist.dt_Final = dt_Final;
                this.ConsultaHist.dt_Inicial = dt_Inicial;
                this.ConsultaHist.pageIndex = this.Pagina.ToString();
                this.ConsultaHist.pageSize = this.Registros.ToString();

                // Choosing "all" clears the state filter, so the API gets no state restriction.
                if (ConsultaHist.cd_EstadoTransaccion == TODOS) { ConsultaHist.cd_EstadoTransaccion = null; }

                var lstHistPago = await this.apiService.GetHistorialPagos(ConsultaHist);

                // A second query runs with the document number as the user, reusing the same
                // object and filters. Its rows are appended after the e-mail rows, so one page can
                // hold up to twice Registros items.
                if (!string.IsNullOrEmpty(App.NumeroDocumento)) 
                {
                    ConsultaHist.cd_Usuario = App.NumeroDocumento;
                    var lstPagoXCuentaCat = await this.apiService.GetHistorialPagos(ConsultaHist);
                    if (lstPagoXCuentaCat.Count > 0) 
                    {
                        lstHistPago.AddRange(lstPagoXCuentaCat);
                    }
                }

                // A fresh collection is always built, so bindings see a new list even when the
                // rows are unchanged.
                this.HistorialPagos = new ObservableCollection<Item>();
                if (lstHistPago.Count() != 0)
                {
                    foreach (var i in lstHistPago)
                    {
                        this.HistorialPagos.Add(i);
                    }

                    SinRegistrosMostrar = false;
                }
                else
                {
                    this.HistorialPagos = new ObservableCollection<Item>();
                    SinRegistrosMostrar = true;
                }

                // App.HistorialPagos shares this collection. FiltrarPorEstado reads it later as
                // the unfiltered source for local filtering.
                App.HistorialPagos = HistorialPagos;
                ControlarPaginacion();

                // The busy flag and the reentrancy guard are cleared only after the paging flags
                // are updated.
                this.IsRunning = false;
                isRefrescar = false;
            }
        }

        /// <summary>
        /// This filters only the page already loaded, not the whole history. App.HistorialPagos
        /// still holds the unfiltered page afterwards, so each new filter starts from the full page
        /// again.
        /// </summary>
        public async void FiltrarPorEstado()
        {
            var LstFiltrado = new List<Item>();

            // BancoSelected is checked only for null. The bank match itself compares item names
            // with nm_BancoSelected.
            if (BancoSelected != null)
            {
                if (EstadoSelected == TODOS)
                {
                    // "All" states means the local filter cannot help, so the current page is
                    // reloaded from the API with the current bank and dates.
                    await GetHistorial();
                    return;
                }
                else
                {
                    LstFiltrado = App.HistorialPagos.Where(Pago => Pago.nm_estado == EstadoSelected && Pago.nm_NombreBanco == nm_BancoSelected).ToList();
                }

            }
            else
            {
                if (EstadoSelected == TODOS)
                {
                    await GetHistorial();
                    return;
                }
                else
                {
                    LstFiltrado = App.HistorialPagos.Where(Pago => Pago.nm_estado == EstadoSelected).ToList();
                }
            }

            // Only the display list changes. Pagina, Next and Previous keep their values from the
            // last server load.
            HistorialPagos = new ObservableCollection<Item>(LstFiltrado);

            // Only SinRegistrosMostrar reflects the filtered result. SinRegistros still describes
            // the last server page.
            if (HistorialPagos.Count() == 0)
            {
                SinRegistrosMostrar = true;
            }
            else
            {
                SinRegistrosMostrar = false;
            }
        }

        #endregion
    }
}
