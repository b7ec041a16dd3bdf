/*
 * Shows scheduled water-network maintenance on a map around a position and keeps the same results
 * in ListMantenimiento for the list panel. The constructor turns on IsRunning and starts
 * InitializeAsync without awaiting it. That method asks for the device location with a 10-second
 * limit and then calls RefreshMapa. RefreshMapa centers the map, queries the service, rebuilds the
 * pins and replaces the list. The search-area command repeats RefreshMapa around the position the
 * map currently holds.
 */
using SelteVex.CustomRenderers;
using SelteVex.Model;
using SelteVex.Services;
using GalaSoft.MvvmLight.Command;
using Plugin.Geolocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Maps;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Mantenimientos programados de la red de acueducto cerca de la posición: un pin por trabajo y la
    /// misma lista para el panel y la búsqueda por sector.
    /// </summary>
    public class MantenimientoProgramadoViewModel : INotifyPropertyChanged
    {
        private MessagingService messagingService;
        private ApiService apiService;
        /// <summary>
        /// Set as the first step of InitializeAsync, before any await, so it already holds the map
        /// when the constructor returns.
        /// </summary>
        CustomMap CurrentMapa;
        bool isRun;
        string textoBusqueda;
        ObservableCollection<MantenimientoResponse> listMantenimiento;

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string nombre)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nombre));
        }

        public bool IsRunning
        {
            get { return isRun; }
            set { isRun = value; OnPropertyChanged(nameof(IsRunning)); }
        }

        public string TextoBusqueda
        {
            get { return textoBusqueda; }
            set { textoBusqueda = value; OnPropertyChanged(nameof(TextoBusqueda)); }
        }

        public ObservableCollection<MantenimientoResponse> ListMantenimiento
        {
            get { return listMantenimiento; }
            set { listMantenimiento = value; OnPropertyChanged(nameof(ListMantenimiento)); }
        }

        public MantenimientoProgramadoViewModel(CustomMap mapa)
        {
            IsRunning = true;
            messagingService = new MessagingService();
            apiService = new ApiService();
            ListMantenimiento = new ObservableCollection<MantenimientoResponse>();
            InitializeAsync(mapa);
        }

        private async void InitializeAsync(CustomMap mapa)
        {
            CurrentMapa = mapa;
            // RefreshMapa runs inside this try, so an exception from the maintenance query or from
            // building the pins is also reported with the location message below.
            try
            {
                var posicion = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
                mapa.CurrentMapPosition = new Position(posicion.Latitude, posicion.Longitude);
                await RefreshMapa(mapa, mapa.CurrentMapPosition);
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("Servicios de ubicación de Google", "Al parecer su dispositivo presenta problemas para obtener la ubicación.");
            }
            // Runs on both paths, so the loading indicator is turned off after success or after
            // the message.
            IsRunning = false;
        }

        /// <summary>
        /// Centra el mapa en la posición (500 m) y pone un pin por mantenimiento cercano (Latitud y
        /// Longitud vienen como texto con punto decimal).
        /// </summary>
        public async Task RefreshMapa(CustomMap mapa, Position position)
        {
            IsRunning = true;
            mapa.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(500)));
            var mantenimientos = await apiService.GetMantenimientos(position.Latitude, position.Longitude);

            // Pins is cleared and CustomPins is replaced, so each refresh shows only the latest
            // results.
            mapa.Pins.Clear();
            mapa.CustomPins = new List<CustomPin>();
            foreach (var mantenimiento in mantenimientos)
            {
                // For example, the Address text reads like "<fechaprograma> de <entrada> a
                // <salida>". Parsing with the invariant culture reads "6.25" as 6.25 whatever the
                // device language is; text that is not a number throws FormatException.
                var pin = new CustomPin
                {
                    Label = mantenimiento.sectores,
                    Address = mantenimiento.fechaprograma + " de " + mantenimiento.entrada + " a " + mantenimiento.salida,
                    Position = new Position(double.Parse(mantenimiento.latitud, CultureInfo.InvariantCulture), double.Parse(mantenimiento.longitud, CultureInfo.InvariantCulture)),
                    Type = PinType.Place,
                    EsPuntoPago = "0"
                };
                mapa.CustomPins.Add(pin);
                mapa.Pins.Add(pin);
            }
            // This marker goes into Pins only and not into CustomPins. With three maintenance
            // jobs, CustomPins holds 3 pins and Pins holds 4.
            mapa.Pins.Add(new CustomPin { Label = "Posición seleccionada", Address = "", Position = position, Type = PinType.Generic, EsPuntoPago = "0" });
            // A new collection is assigned so that the setter raises a notification and the panel
            // rebinds.
            ListMantenimiento = new ObservableCollection<MantenimientoResponse>(mantenimientos);
            // Turned off before the message, so the spinner does not stay up behind the dialog.
            IsRunning = false;

            if (mantenimientos.Count == 0)
                await messagingService.ShowMessage("Mantenimientos red de acueducto", "No hay mantenimientos programados en la zona.");
        }

        /// <summary>
        /// "Buscar en esta área": alrededor del último punto tocado en el mapa.
        /// </summary>
        public ICommand BusquedaExtendidaCommand { get { return new RelayCommand(BusquedaExtendida); } }
        private async void BusquedaExtendida()
        {
            await RefreshMapa(CurrentMapa, CurrentMapa.CurrentMapPosition);
        }
    }
}
