/*
 * Holds the app-wide main view model: one shared instance, the front menu entries, the screens it
 * keeps for fraud and damage reports, and the unread news count shown to the user. The constructor
 * registers the instance before building the menu, so menu items that ask for the shared instance
 * get this object and not a new one. Server calls go through ApiService, and downloaded news is
 * stored through DataBaseService. Failures from the policy check and from the news download are
 * caught, so callers get false or a count based only on stored news.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using SelteVex.DataBase;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;

namespace SelteVex.ViewModel
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private static MainViewModel instance;

        /// <summary>
        /// Returns the stored instance when there is one. On the first call, the constructor stores
        /// the new object in instance, so later calls return that same object.
        /// </summary>
        public static MainViewModel GetInstance()
        {
            if (instance == null)
            {
                return new MainViewModel();
            }
            return instance;
        }

        private ApiService apiService;
        private DataBaseService dataBaseService;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        //Evitan abrir dos veces la misma página mientras se empuja
        public bool isOpenAhorroEnergia = true;
        public bool isOpenTuInformacion = true;
        public bool isOpenPuntPagaAten = true;
        public bool isOpenDenunciaFraude = true;

        public Plugin.Geolocator.Abstractions.Position Posicion { get; set; }

        public ObservableCollection<MenuItemViewModel> MenuFrontal { get; set; }

        /// <summary>
        /// Each setter below raises PropertyChanged on every assignment, even when the value does
        /// not change.
        /// </summary>
        bool isRunning;
        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; OnPropertyChanged(nameof(IsRunning)); }
        }

        /// <summary>
        /// Kept as text and starting at "0", so a bound badge shows zero until the first count
        /// finishes.
        /// </summary>
        string totalNoticiasSinLeer = "0";
        public string TotalNoticiasSinLeer
        {
            get { return totalNoticiasSinLeer; }
            set { totalNoticiasSinLeer = value; OnPropertyChanged(nameof(TotalNoticiasSinLeer)); }
        }

        DenunciaFraudeViewModel denunciaFraudes;
        public DenunciaFraudeViewModel DenunciaFraudes
        {
            get { return denunciaFraudes; }
            set { denunciaFraudes = value; OnPropertyChanged(nameof(DenunciaFraudes)); }
        }

        FormularioReporteDanosViewModel formularioReporteDanos;
        public FormularioReporteDanosViewModel FormularioReporteDanos
        {
            get { return formularioReporteDanos; }
            set { formularioReporteDanos = value; OnPropertyChanged(nameof(FormularioReporteDanos)); }
        }

        /// <summary>
        /// The services are created before LoadMenu, so they exist before any menu item is built.
        /// </summary>
        public MainViewModel()
        {
            // Se guarda antes de crear los MenuItemViewModel: cada uno crea un NavigationService
            // que pide esta misma instancia.
            instance = this;
            apiService = new ApiService();
            dataBaseService = new DataBaseService();
            LoadMenu();
        }

        /// <summary>
        /// MenuFrontal is an auto-property with no change notification, so it is filled here during
        /// construction; replacing it later would not refresh views already bound to it.
        /// </summary>
        private void LoadMenu()
        {
            MenuFrontal = new ObservableCollection<MenuItemViewModel>
            {
                new MenuItemViewModel { Icon = "ic_pagos", Title = "Paga tu factura", PageName = "PagosPage" },
                new MenuItemViewModel { Icon = "ic_danos", Title = "Reporte de daños", PageName = "ReporteDanosMenuPage" },
                new MenuItemViewModel { Icon = "ic_puntos", Title = "Puntos de pago y atención", PageName = "PuntosPagoYAtencionPage" },
                new MenuItemViewModel { Icon = "ic_oficinas", Title = "Oficinas de atención", PageName = "PuntoAtencionPage" },
                new MenuItemViewModel { Icon = "ic_mantenimiento", Title = "Mantenimientos programados", PageName = "MantenimientoProgramadoPage" },
                new MenuItemViewModel { Icon = "ic_ahorro", Title = "Consejos de ahorro", PageName = "AhorroEnergiaPage" },
                new MenuItemViewModel { Icon = "ic_datos", Title = "Tu información", PageName = "ActualizacionDatosPage" },
                new MenuItemViewModel { Icon = "ic_noticias", Title = "Noticias y novedades", PageName = "NoticiasNovedadesMenuPage" },
                new MenuItemViewModel { Icon = "ic_pqr", Title = "PQR", PageName = "PQRMenuPage" },
                new MenuItemViewModel { Icon = "ic_fraude", Title = "Denuncia fraudes", PageName = "DenunciaFraudePage" },
                new MenuItemViewModel { Icon = "ic_tecnico", Title = "Verifica tu técnico", PageName = "VerificacionTecnicoPage" },
                new MenuItemViewModel { Icon = "ic_video", Title = "Video atención", PageName = "VideoAtencion" },
                new MenuItemViewModel { Icon = "ic_cita", Title = "Agenda tu cita", PageName = "AgendaCita" },
                new MenuItemViewModel { Icon = "ic_linea", Title = "Línea de atención", PageName = "LineaAtencion" },
                new MenuItemViewModel { Icon = "ic_donacion", Title = "Aportes voluntarios", PageName = "DonacionLink" },
                new MenuItemViewModel { Icon = "ic_salir", Title = "Cerrar sesión", PageName = "LogoutPage" },
                new MenuItemViewModel { Icon = "ic_cerrar", Title = "Cerrar", PageName = "CerrarPage" },
            };
        }

        /// <summary>
        /// Falso también cuando el servicio no responde: el aviso de cambio de póliza no es urgente.
        /// </summary>
        public async Task<bool> validarPolizaAs400(string poliza)
        {
            try
            {
                // Any exception from the call, not only an unanswered request, ends in the catch
                // below.
                return await apiService.ValidarPolizaAs400(poliza);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it and cannot tell when the popup
        /// has been pushed.
        /// </summary>
        public async void ShowPopupCambioPoliza()
        {
            await PopupNavigation.Instance.PushAsync(new PopUpCambioPoliza());
        }

        /// <summary>
        /// Guarda las noticias nuevas del servicio (de los tres tipos) y cuenta las no leídas, sin
        /// mostrar el indicador de carga. Sin conexión cuenta solo las guardadas.
        /// </summary>
        public async void LoadNoticiasCountNoLoading()
        {
            // The three news types are fetched one after another. If a request throws, the loop
            // stops and the remaining types are skipped, but news already inserted for earlier
            // types stays stored. For example, when the second type fails, only news of the first
            // type is added, and the count still runs.
            foreach (var tipo in new[] { DataAccess.TipoInbox, DataAccess.TipoOtrasNoticias, DataAccess.TipoBoletinesPrensa })
            {
                List<Noticia> noticias;
                try
                {
                    noticias = await apiService.GetNoticias(App.NumeroCelular, tipo);
                }
                catch (System.Exception)
                {
                    break;
                }
                // Leídas después del await: otra lista pudo guardar noticias mientras tanto.
                var guardadas = dataBaseService.GetNoticiasAll().Select(n => n.id_Noticias).ToList();
                // Only news that is active, not deleted and not already stored is inserted, so
                // running the method again does not create duplicate rows.
                foreach (var noticia in noticias.Where(n => n.ind_Activo && !n.ind_Eliminado && !guardadas.Contains(n.id_Noticias)))
                {
                    dataBaseService.InsertNoticias(noticia);
                }
            }
            // Counts every stored item with leida false, including news that was stored earlier
            // and not fetched this time.
            TotalNoticiasSinLeer = dataBaseService.GetNoticiasToCount().Count(n => !n.leida).ToString();
        }

    }
}
