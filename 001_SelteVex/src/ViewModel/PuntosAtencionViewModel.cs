/*
 * Shows payment and service points on a CustomMap around a position. The constructor starts
 * InitializeAsync without awaiting it. That method reads the GPS fix and calls RefreshMapa, which
 * places a selected-position pin, centers the map, fetches nearby points and adds a clickable pin
 * for each point whose cd_PuntoPago is "7". ListaCoordenadas keeps every fetched point, while
 * ListPuntosPagosAtencion holds only the points that are drawn. RedrawPinsOnMap rebuilds both the
 * pins and that list from the Visible flags. Later refreshes come from PositionOnMap,
 * BusquedaExtendidaCommand and TapGpsActualCommand, and a tapped pin opens its detail page.
 */
using SelteVex.Clases;
using SelteVex.CustomRenderers;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;
using GalaSoft.MvvmLight.Command;
using Plugin.Geolocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SelteVex.ViewModel
{
    public class PuntosAtencionViewModel : INotifyPropertyChanged
    {

        #region Atributos

        private MessagingService messagingService;
        private ApiService apiService;
        /// <summary>
        /// Counts refreshes after the first load. While it is zero, RefreshMapa keeps the pins
        /// already on the map.
        /// </summary>
        public int contadorTaps;
        /// <summary>
        /// Centre of the last RefreshMapa call. RedrawPinsOnMap draws the selected-position pin
        /// here again.
        /// </summary>
        Position PosicionSeleccionada;
        List<CoordenadaResponse> _ListaCoordenadas;
        Position _TapPosition;
        bool isRun;
        public List<Pin> _pines;
        CustomMap currentMap;
        public ObservableCollection<GenericMenuItem> _Items;
        #endregion
        #region Propiedades
        public event PropertyChangedEventHandler PropertyChanged;
        public List<CoordenadaResponse> ListaCoordenadas
        {
            get { return _ListaCoordenadas; }
            set 
            {
                _ListaCoordenadas = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ListaCoordenadas"));
            }
        }

        public Position TapPosition
        {
            get { return _TapPosition; }
            set { _TapPosition = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TapPosition"));
            }

        }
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
        /// Device GPS fix read in InitializeAsync. It stays null if that read fails; TrazarRuta
        /// checks for this, and TapGpsActual reaches its catch.
        /// </summary>
        public Plugin.Geolocator.Abstractions.Position Posicion
        { get; set; }
        public ObservableCollection<CoordenadaResponse> _ListPuntosPagosAtencion { get; set; }
        public ObservableCollection<CoordenadaResponse> ListPuntosPagosAtencion
        {
            get { return _ListPuntosPagosAtencion; }
            set
            {
                if (_ListPuntosPagosAtencion != value)
                {
                    _ListPuntosPagosAtencion = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ListPuntosPagosAtencion"));
            }
        }
        string _TextoBusqueda;
        public string TextoBusqueda
        {
            get { return _TextoBusqueda; }
            set { _TextoBusqueda = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TextoBusqueda")); }
        }
        public List<Pin> Pines
        {
            get { return _pines; }
            set
            {
                if(_pines != value)
                {
                    _pines = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Pines"));
            }
        }
        /// <summary>
        /// Assigned in InitializeAsync before its first await, so it is already set when the
        /// constructor returns.
        /// </summary>
        public CustomMap CurrentMapa
        {
            get { return currentMap; }
            set
            {
                currentMap = value;
            }
        }
       public ObservableCollection<GenericMenuItem> Items
        {
            get { return _Items; }
            set
            {
                if(_Items != value)
                {
                    _Items = value;
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Items"));
            }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// IsRunning is set first, so the view shows busy until InitializeAsync clears it on
        /// success or on failure.
        /// </summary>
        public PuntosAtencionViewModel(CustomMap mapa)
        {
            IsRunning = true;
            this.messagingService = new MessagingService();
            this.apiService = new ApiService();
            ListPuntosPagosAtencion = new ObservableCollection<CoordenadaResponse>();
            LoadItems();
            InitializeAsync(mapa);
        }
        private void LoadItems()
        {
            this.Items = new ObservableCollection<GenericMenuItem>( new List<GenericMenuItem>
            {

                new GenericMenuItem
                {
                    texto = "Oficinas Acuar",
                    imagen = "acuacar.png",
                    Seleccionado = true
                }
            });
        }
        #endregion

        #region Metodos
        private async void InitializeAsync(CustomMap mapa)
        {
            CurrentMapa = mapa;
            try
            {
                var locator = CrossGeolocator.Current;
                // Waits up to 10 seconds for a fix. If no position comes back, reading Latitude
                // below throws. That exception, and any from RefreshMapa, ends in the catch with
                // the location message.
                Plugin.Geolocator.Abstractions.Position position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));
                Posicion = position;

                Position p = new Position(Posicion.Latitude, Posicion.Longitude);
                // Stored on the map so PositionOnMap and BusquedaExtendida can refresh around it
                // later.
                mapa.CurrentMapPosition = p;
                await RefreshMapa(mapa, p);
                IsRunning = false;
            }
            catch (Exception ex)
            {
                
                await messagingService.ShowMessage("Servicios de ubicación de Google", "Al parecer su dispositivo presenta problemas para obtener la ubicación.");
                IsRunning = false;
            }

        }
        /// <summary>
        /// Centers a 500 m region on the position, fetches the points for its latitude and
        /// longitude, and rebuilds the bound list and the pins from them. App.CustomPins and
        /// mapa.CustomPins are replaced, not cleared.
        /// </summary>
        public async Task RefreshMapa(CustomMap mapa, Position position)
        {
            PosicionSeleccionada = position;
            CustomPin newPin = new CustomPin
            {
                Address = "",
                Label = "Posición seleccionada",
                Position = new Position(position.Latitude, position.Longitude),
                Type = PinType.Generic,
                EsPuntoPago = "0"
            };
            // On the first load contadorTaps is 0, so existing pins stay. Any later refresh
            // removes them before the new selected pin is added.
            if(contadorTaps > 0)
            {
                mapa.Pins.Clear();
            }
            mapa.Pins.Add(newPin);
            mapa.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(position.Latitude, position.Longitude), Distance.FromMeters(500)));

            ListaCoordenadas = await apiService.GetPuntosPagosYAtencion(position.Latitude, position.Longitude);
            // An empty result only shows a message; the method goes on and leaves just the
            // selected pin on the map.
            if (ListaCoordenadas.Count() == 0)
            {
                await messagingService.ShowMessage("Puntos de pago y atención", "No hay puntos de pago y atención en la zona.");
            }
            foreach (CoordenadaResponse coordenada in ListaCoordenadas)
            {
                
                // Every fetched point starts visible; RedrawPinsOnMap later changes this flag.
                coordenada.Visible = true;
            }

            ListPuntosPagosAtencion.Clear();
            foreach (CoordenadaResponse coordenada in ListaCoordenadas)
                {
                // Only points with code "7" go into the bound list and get pins. Other points stay
                // only in ListaCoordenadas.
                if (coordenada.cd_PuntoPago == "7")
                {
                    ListPuntosPagosAtencion.Add(coordenada);
                }
            }

            // Both lists are new instances filled with the same pin objects.
            App.CustomPins = new List<CustomPin>();
            mapa.CustomPins = new List<CustomPin>();

            foreach (var item in ListPuntosPagosAtencion)
            {
                if (item.cd_PuntoPago == "7")
                {
                    var pin = new CustomPin
                    {
                        Address = item.direccion,
                        Id = item.centro,
                        idPunto = item.id_CentroAtencion,
                        Position = new Position(item.latitud, item.longitud),
                        Url = item.horario,
                        Type = PinType.Place,
                        Label = item.CentroCiudad,
                        EsPuntoPago = item.cd_PuntoPago
                    };

                    // Each pin opens DetallePinPage for itself when clicked.
                    pin.Clicked += Pin_ClickedAsync;
                    mapa.CustomPins.Add(pin);
                    App.CustomPins.Add(pin);
                    mapa.Pins.Add(pin);
                }

            }
        }

        /// <summary>
        /// Sets Visible to ocultar for every point whose code equals puntoPago, so passing true
        /// shows them. Only visible points whose code is "7" are redrawn. The selected-position
        /// pin is added last because Pins was cleared.
        /// </summary>
        public void RedrawPinsOnMap(CustomMap map, string puntoPago, bool ocultar)
        {
            IsRunning = true;

            // ListaCoordenadas must already be filled by RefreshMapa; while it is null this loop
            // throws.
            foreach (var item in ListaCoordenadas)
            {
                if (item.cd_PuntoPago == puntoPago)
                {
                    item.Visible = ocultar;
                }
            }
            map.Pins.Clear();
            ListPuntosPagosAtencion.Clear();

            // The bound list is replaced by a copy of all points, copied again into a plain list,
            // then cleared and refilled with only the visible points whose code is "7".
            this.ListPuntosPagosAtencion =
                         new ObservableCollection<CoordenadaResponse>(this.ListaCoordenadas);
            List<CoordenadaResponse> ListPuntosPagosAtencionEscalar = ListPuntosPagosAtencion.ToList();
            this.ListPuntosPagosAtencion.Clear();
            foreach (var item in ListPuntosPagosAtencionEscalar)
            {
                if (item.Visible && item.cd_PuntoPago == "7")
                {

                    var pin = new CustomPin
                    {
                        Address = item.direccion,
                        Id = item.centro,
                        idPunto = item.id_CentroAtencion,
                        Position = new Position(item.latitud, item.longitud),
                        Url = item.horario,
                        Type = PinType.Place,
                        Label = item.CentroCiudad,
                        EsPuntoPago = item.cd_PuntoPago
                    };

                    pin.Clicked += Pin_ClickedAsync;
                    // map.CustomPins is appended to here, not reset, and App.CustomPins keeps the
                    // list RefreshMapa built.
                    map.CustomPins.Add(pin);
                    map.Pins.Add(pin);
                    ListPuntosPagosAtencion.Add(item);
                }


            }
            CustomPin newPin = new CustomPin
            {
                Address = "",
                Label = "Posición seleccionada",
                Position = new Position(PosicionSeleccionada.Latitude, PosicionSeleccionada.Longitude),
                Type = PinType.Generic,
                EsPuntoPago = "0"
            };
            map.Pins.Add(newPin);
            IsRunning = false;
        }
        public System.Windows.Input.ICommand BusquedaExtendidaCommand { get { return new RelayCommand(BusquedaExtendida); } }
        /// <summary>
        /// Refreshes around the map's stored CurrentMapPosition and counts as a tap, so the old
        /// pins are cleared.
        /// </summary>
        private void BusquedaExtendida()
        {
            PositionOnMap(new object(), new EventArgs());

        }
        private async void Pin_ClickedAsync(object sender, EventArgs e)
        {
            CustomPin pin = (CustomPin)sender;

            await App.Navigator.PushAsync(new DetallePinPage(pin));
        }
        /// <summary>
        /// Its arguments are ignored, so it also works as an event handler. contadorTaps is raised
        /// before the refresh, so RefreshMapa clears the previous pins.
        /// </summary>
        public async void PositionOnMap(object sender, EventArgs e)
        {

            contadorTaps++;
            await RefreshMapa(CurrentMapa, CurrentMapa.CurrentMapPosition);
        }
        public Xamarin.Forms.Command TapImageCommand
        {
            // The command parameter must be a CoordenadaResponse, or the cast in TrazarRuta
            // throws.
            get { return new Xamarin.Forms.Command(TrazarRuta); }
        }
        private async void TrazarRuta(object coordenada)
        {
            // Coordinates are formatted with the current culture. Replace(',', '.') turns a
            // decimal comma into a point, so the URL reads "10.42,-75.51" rather than
            // "10,42,-75,51". Without a GPS position there is no start: the location message
            // is shown instead.
            if (Posicion == null)
            {
                await messagingService.ShowMessage("Servicios de ubicación de Google", "Al parecer su dispositivo presenta problemas para obtener la ubicación.");
                return;
            }
            CoordenadaResponse coordenadaObjeto = (CoordenadaResponse)coordenada;
            //latitude,longitude
            Device.OpenUri(new Uri("http://maps.google.com/maps?saddr=" + Convert.ToString(Posicion.Latitude).Replace(',','.') + "," + Convert.ToString(Posicion.Longitude).Replace(',', '.') + "&daddr=" + coordenadaObjeto.latitud.ToString().Replace(',', '.') + "," + coordenadaObjeto.longitud.ToString().Replace(',', '.') + "&directionsmode=transit"));
            // After the directions URI is opened with the device, the current page is popped
            // without being awaited.
            App.Navigator.PopAsync();
        }

        public Xamarin.Forms.Command TapGpsActualCommand
        {
            get { return new Xamarin.Forms.Command(TapGpsActual); }
        }

        private async void TapGpsActual(object coordenada)
        {
            try
            {
                // Uses the startup GPS fix, not a new reading. With no fix, Posicion is null and
                // this line throws, so the catch shows the exception message.
                Position positionActual = new Position(Posicion.Latitude, Posicion.Longitude);
                CurrentMapa.CurrentMapPosition = positionActual;
                contadorTaps++;
                await RefreshMapa(CurrentMapa, positionActual);
                IsRunning = false;
            }
            catch (Exception ex)
            {
                await messagingService.ShowMessage("Error", ex.Message);
                IsRunning = false;
            }
        }
        #endregion
    }
}
