using SelteVex.Model;
using SelteVex.Services;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Consejos de ahorro del carrusel. Sin consejos dados, los trae del servidor; SinRegistros muestra
    /// "No hay registros para mostrar." cuando no queda ninguno.
    /// </summary>
    public class AhorroEnergiaViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;
        ObservableCollection<ConsejoAhorro> consejosAhorro;
        bool isRunning;
        bool sinRegistros;

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string nombre)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nombre));
        }

        public ObservableCollection<ConsejoAhorro> ConsejosAhorro
        {
            get { return consejosAhorro; }
            set { consejosAhorro = value; OnPropertyChanged(nameof(ConsejosAhorro)); }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; OnPropertyChanged(nameof(IsRunning)); }
        }

        public bool SinRegistros
        {
            get { return sinRegistros; }
            set { sinRegistros = value; OnPropertyChanged(nameof(SinRegistros)); }
        }

        /// <summary>
        /// Sin carga: el contexto de DescripcionPage.
        /// </summary>
        public AhorroEnergiaViewModel()
        {
            apiService = new ApiService();
        }

        public AhorroEnergiaViewModel(ObservableCollection<ConsejoAhorro> consejos) : this()
        {
            ConsejosAhorro = consejos ?? new ObservableCollection<ConsejoAhorro>();
            if (ConsejosAhorro.Count == 0)
                CargarConsejos(ConsejosAhorro);
        }

        /// <summary>
        /// Llena la misma colección que la página vuelve a asignar tras crear este view model.
        /// </summary>
        private async void CargarConsejos(ObservableCollection<ConsejoAhorro> consejos)
        {
            IsRunning = true;
            foreach (var consejo in await apiService.GetConsejosAhorro())
                consejos.Add(consejo);
            SinRegistros = consejos.Count == 0;
            IsRunning = false;
        }

        /// <summary>
        /// Tocar un consejo del carrusel abre su descripción.
        /// </summary>
        public ICommand DescripcionCommand { get { return new RelayCommand<ConsejoAhorro>(AbrirDescripcion); } }
        private async void AbrirDescripcion(ConsejoAhorro consejo)
        {
            await new NavigationService().NavigateParameter("DescripcionPage", consejo);
        }
    }
}
