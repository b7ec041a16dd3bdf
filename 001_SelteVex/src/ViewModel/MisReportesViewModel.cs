/*
 * Lists the user's damage reports a page at a time, with an optional filter for resolved or
 * unresolved. FiltrarFacturasPoliza overrides the paging base: it sends the user's email, the
 * chosen filter, Pagina and Registros to the service. It drops any answer that a newer query has
 * superseded, then hands the loaded list and its total count to ControlarPaginacion.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Tools;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// "Mis reportes": los reportes de daño del usuario, filtrados por estado (Todos, Resuelto, No
    /// resuelto) y paginados.
    /// </summary>
    public class MisReportesViewModel : PaginadoViewModel
    {
        private ApiService apiService;
        /// <summary>
        /// Número de la última consulta: la respuesta de una consulta anterior no pisa la lista.
        /// </summary>
        private int consultas;

        public MisReportesViewModel()
        {
            apiService = new ApiService();
            Estado = "Todos";
            MisReportes = new ObservableCollection<MiReporte>();
        }

        #region Propiedades

        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { SetValue(ref _IsRunning, value); }
        }

        private string _Estado;
        public string Estado
        {
            get { return _Estado; }
            set { SetValue(ref _Estado, value); }
        }

        private ObservableCollection<MiReporte> _MisReportes;
        public ObservableCollection<MiReporte> MisReportes
        {
            get { return _MisReportes; }
            set { SetValue(ref _MisReportes, value); }
        }

        private string _TxtMensaje;
        public string TxtMensaje
        {
            get { return _TxtMensaje; }
            set { SetValue(ref _TxtMensaje, value); }
        }

        #endregion

        /// <summary>
        /// Consulta la página actual con el estado escogido.
        /// </summary>
        public override async void FiltrarFacturasPoliza()
        {
            // Each call takes the next number. If a first call (1) is still waiting when a second
            // call (2) starts, the first answer finds consultas at 2 and is discarded.
            int consulta = ++consultas;
            IsRunning = true;
            bool? resuelto = Estado == "Resuelto" ? true : Estado == "No resuelto" ? (bool?)false : null;
            try
            {
                var reportes = await apiService.GetMisReportes(App.CorreoElectronico, resuelto, Pagina, Registros);
                // A superseded call returns before touching the list or IsRunning, leaving both to
                // the newer call.
                if (consulta != consultas)
                {
                    return;
                }
                // A null answer becomes an empty list. The message is set whatever the count is.
                MisReportes = new ObservableCollection<MiReporte>(reportes ?? Enumerable.Empty<MiReporte>());
                TxtMensaje = "No hay reportes para mostrar.";
            }
            catch (Exception)
            {
                if (consulta != consultas)
                {
                    return;
                }
                MisReportes = new ObservableCollection<MiReporte>();
                TxtMensaje = "No fue posible consultar sus reportes.";
            }
            // The total comes from TotalRowCount when the service sends it. Otherwise it is the
            // number of reports loaded; for example, 7 reports with a null total give 7.
            ControlarPaginacion(MisReportes, r => Convert.ToDouble(r.TotalRowCount ?? MisReportes.Count));
            IsRunning = false;
        }
    }
}
