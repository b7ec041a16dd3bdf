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
    public class MisReportesViewModel : BaseViewModel
    {
        private ApiService apiService;
        /// <summary>
        /// Número de la última consulta: la respuesta de una consulta anterior no pisa la lista.
        /// </summary>
        private int consultas;

        public MisReportesViewModel()
        {
            apiService = new ApiService();
            Pagina = 1;
            Registros = 5;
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

        private short _Pagina;
        public short Pagina
        {
            get { return _Pagina; }
            set { SetValue(ref _Pagina, value); }
        }

        private short _Registros;
        public short Registros
        {
            get { return _Registros; }
            set { SetValue(ref _Registros, value); }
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

        private bool _Previous;
        public bool Previous
        {
            get { return _Previous; }
            set { SetValue(ref _Previous, value); }
        }

        private bool _Next;
        public bool Next
        {
            get { return _Next; }
            set { SetValue(ref _Next, value); }
        }

        private bool _SinRegistros;
        public bool SinRegistros
        {
            get { return _SinRegistros; }
            set { SetValue(ref _SinRegistros, value); }
        }

        private string _TxtMensaje;
        public string TxtMensaje
        {
            get { return _TxtMensaje; }
            set { SetValue(ref _TxtMensaje, value); }
        }

        #endregion

        public ICommand PreviousPageCommand
        {
            get { return new RelayCommand(PreviousPage); }
        }

        public ICommand NextPageCommand
        {
            get { return new RelayCommand(NextPage); }
        }

        /// <summary>
        /// Consulta la página actual con el estado escogido.
        /// </summary>
        public async void FiltrarFacturasPoliza()
        {
            int consulta = ++consultas;
            IsRunning = true;
            bool? resuelto = Estado == "Resuelto" ? true : Estado == "No resuelto" ? (bool?)false : null;
            try
            {
                var reportes = await apiService.GetMisReportes(App.CorreoElectronico, resuelto, Pagina, Registros);
                if (consulta != consultas)
                {
                    return;
                }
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
            ControlarPaginacion();
            IsRunning = false;
        }

        /// <summary>
        /// Previous y Next según la página y TotalRowCount; SinRegistros sin reportes.
        /// </summary>
        private void ControlarPaginacion()
        {
            Previous = Pagina > 1;
            if (MisReportes.Count != 0)
            {
                var totalPaginas = Math.Ceiling(Convert.ToDouble(MisReportes.First().TotalRowCount ?? MisReportes.Count) / Registros);
                Next = Pagina < totalPaginas;
                SinRegistros = false;
            }
            else
            {
                Next = false;
                SinRegistros = true;
            }
        }

        private void PreviousPage()
        {
            if (Pagina > 1)
            {
                Pagina -= 1;
                FiltrarFacturasPoliza();
            }
        }

        private void NextPage()
        {
            if (Next)
            {
                Pagina += 1;
                FiltrarFacturasPoliza();
            }
        }
    }
}
