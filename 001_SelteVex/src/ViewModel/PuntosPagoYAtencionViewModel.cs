/*
 * Shows payment points and service offices around a position on a CustomMap. The constructor
 * builds the eight filter switches and starts InitializeAsync. InitializeAsync stores the map,
 * reads the GPS and hands off to RefreshMapa, which fetches the points into ListaCoordenadas and
 * marks them all visible. The filter commands (RedrawPinsOnMap, PuntosBuscarItem, Filtrar,
 * LimpiarFiltrar) only change each point's Visible flag and then call Redibujar. Redibujar
 * rebuilds the pins, the list and the title from those flags every time, so ListaCoordenadas is
 * the one state they all share.
 */
using SelteVex.Clases;
using SelteVex.Converters;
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
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Mapa de puntos de pago y oficinas de atención: todos los códigos de cd_PuntoPago ("1" a "6" redes
    /// de pago, "7" oficinas, "8" oficinas que reciben pagos). Cada punto tiene su pin; los filtros y
    /// "¿Qué buscas?" cambian Visible y redibujan.
    /// </summary>
    public class PuntosPagoYAtencionViewModel : INotifyPropertyChanged
    {
        #region Atributos
        private MessagingService messagingService;
        private ApiService apiService;
        /// <summary>
        /// Center of the last refresh, where Redibujar places the "Posición seleccionada" pin.
        /// </summary>
        Position PosicionSeleccionada;
        /// <summary>
        /// All points from the last fetch. Their Visible flags decide what Redibujar shows. It
        /// starts empty, so a filter command that runs before any fetch only redraws the lone
        /// position pin.
        /// </summary>
        List<CoordenadaResponse> ListaCoordenadas = new List<CoordenadaResponse>();
        /// <summary>
        /// Set by InitializeAsync before its first await, so it already holds the map when the
        /// constructor returns and the commands can use it.
        /// </summary>
        CustomMap CurrentMapa;
        bool isRun;
        bool isVisiblePuntosBuscar;
        string textoBusqueda;
        string _titleSelec = "Puntos de pago y atención";
        ObservableCollection<CoordenadaResponse> _ListPuntosPagosAtencion;
        ObservableCollection<GenericMenuItem> _ListaFiltros;
        double opacidadDavivienda = 1, opacidadBancolombia = 1, opacidadBaloto = 1, opacidadTodopago = 1, opacidadEfecty = 1, opacidadSupergiros = 1;
        #endregion

        #region Propiedades
        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string nombre)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nombre));
        }

        /// <summary>
        /// The last GPS fix, used as the route origin by TrazarRuta. It stays null until a fix
        /// succeeds, and TrazarRuta does nothing while it is null.
        /// </summary>
        public Plugin.Geolocator.Abstractions.Position Posicion { get; set; }

        public bool IsRunning
        {
            get { return isRun; }
            set { isRun = value; OnPropertyChanged(nameof(IsRunning)); }
        }

        public ObservableCollection<CoordenadaResponse> ListPuntosPagosAtencion
        {
            get { return _ListPuntosPagosAtencion; }
            set { _ListPuntosPagosAtencion = value; OnPropertyChanged(nameof(ListPuntosPagosAtencion)); }
        }

        public bool IsVisiblePuntosBuscar
        {
            get { return isVisiblePuntosBuscar; }
            set { isVisiblePuntosBuscar = value; OnPropertyChanged(nameof(IsVisiblePuntosBuscar)); }
        }

        public string TextoBusqueda
        {
            get { return textoBusqueda; }
            set { textoBusqueda = value; OnPropertyChanged(nameof(TextoBusqueda)); }
        }

        public string titleFilter { get; } = "Filtrar puntos de pago y atención";

        /// <summary>
        /// Título de la lista: qué tipos de punto quedan en el mapa.
        /// </summary>
        public string titleSelec
        {
            get { return _titleSelec; }
            set { _titleSelec = value; OnPropertyChanged(nameof(titleSelec)); }
        }

        /// <summary>
        /// Un interruptor por tipo de punto: el elemento i es el código i + 1.
        /// </summary>
        public ObservableCollection<GenericMenuItem> ListaFiltros
        {
            get { return _ListaFiltros; }
            set { _ListaFiltros = value; OnPropertyChanged(nameof(ListaFiltros)); }
        }

        /// <summary>
        /// Each texto here matches a case label in PuntosBuscarItem, except "Todas", which falls to
        /// the default branch and shows everything.
        /// </summary>
        public ObservableCollection<GenericMenuItem> PuntosBuscarItems { get; } = new ObservableCollection<GenericMenuItem>
        {
            new GenericMenuItem { texto = "Todas", imagen = "ic_pa_todas.png" },
            new GenericMenuItem { texto = "Puntos de pago", imagen = "ic_puntos_pago_atencion.png" },
            new GenericMenuItem { texto = "Oficinas de atención", imagen = "mitevikgps.png" }
        };

        public double OpacidadDavivienda { get { return opacidadDavivienda; } set { opacidadDavivienda = value; OnPropertyChanged(nameof(OpacidadDavivienda)); } }
        public double OpacidadBancolombia { get { return opacidadBancolombia; } set { opacidadBancolombia = value; OnPropertyChanged(nameof(OpacidadBancolombia)); } }
        public double OpacidadBaloto { get { return opacidadBaloto; } set { opacidadBaloto = value; OnPropertyChanged(nameof(OpacidadBaloto)); } }
        public double OpacidadTodopago { get { return opacidadTodopago; } set { opacidadTodopago = value; OnPropertyChanged(nameof(OpacidadTodopago)); } }
        public double OpacidadEfecty { get { return opacidadEfecty; } set { opacidadEfecty = value; OnPropertyChanged(nameof(OpacidadEfecty)); } }
        public double OpacidadSupergiros { get { return opacidadSupergiros; } set { opacidadSupergiros = value; OnPropertyChanged(nameof(OpacidadSupergiros)); } }
        #endregion

        #region Constructores
        public PuntosPagoYAtencionViewModel(CustomMap mapa)
        {
            // Turned on first so the loading indicator covers the GPS and service calls.
            // InicializeAsync is async void, so the constructor returns without waiting for it.
            IsRunning = true;
            messagingService = new MessagingService();
            apiService = new ApiService();
            ListPuntosPagosAtencion = new ObservableCollection<CoordenadaResponse>();
            ListaFiltros = CrearFiltros();
            InitializeAsync(mapa);
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Builds one switch per code from 1 to 8 and turns every switch on. Item i belongs to code
        /// i + 1, and Filtrar and PuntosBuscarItem rely on that order. Each converter gets the code
        /// as a string, for example "7". The image converter must return a FileImageSource for
        /// every code, or the cast throws.
        /// </summary>
        private ObservableCollection<GenericMenuItem> CrearFiltros()
        {
            var tipo = new EsPuntoPagoToStringConverter();
            var imagen = new EsPuntoPagoToImagenConverter();
            return new ObservableCollection<GenericMenuItem>(Enumerable.Range(1, 8).Select(codigo => new GenericMenuItem
            {
                texto = (string)tipo.Convert(codigo.ToString(), typeof(string), null, null),
                imagen = ((FileImageSource)imagen.Convert(codigo.ToString(), typeof(ImageSource), null, null)).File,
                Seleccionado = true
            }));
        }

        private async void InitializeAsync(CustomMap mapa)
        {
            CurrentMapa = mapa;
            try
            {
                // Waits at most 10 seconds for a fix.
                Posicion = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
                Position p = new Position(Posicion.Latitude, Posicion.Longitude);
                // Stored on the map so that PositionOnMap later refreshes around this same point.
                mapa.CurrentMapPosition = p;
                await RefreshMapa(mapa, p);
            }
            catch (Exception)
            {
                // Any exception lands here, including one thrown by RefreshMapa or the service,
                // and all of them show the location message.
                await messagingService.ShowMessage("Servicios de ubicación de Google", "Al parecer su dispositivo presenta problemas para obtener la ubicación.");
            }
            // Runs on both the success path and the failure path.
            IsRunning = false;
        }

        /// <summary>
        /// Centra el mapa en la posición (500 m), pone el pin "Posición seleccionada" y trae los puntos
        /// cercanos; los filtros vuelven a mostrar todo.
        /// </summary>
        public async Task RefreshMapa(CustomMap mapa, Position position)
        {
            IsRunning = true;
            PosicionSeleccionada = position;
            // Shows a 500 m radius around the position.
            mapa.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(500)));

            // Replaces the whole list, so the flags set by earlier filters are lost. That is why
            // every point is made visible again and the switches are rebuilt, keeping both in
            // agreement.
            ListaCoordenadas = await apiService.GetPuntosPagosYAtencion(position.Latitude, position.Longitude);
            foreach (var coordenada in ListaCoordenadas)
                coordenada.Visible = true;
            ListaFiltros = CrearFiltros();
            Redibujar(mapa);
            // The loading indicator is turned off before the empty-area message is awaited, so it
            // does not stay on behind the dialog.
            IsRunning = false;

            if (ListaCoordenadas.Count == 0)
                await messagingService.ShowMessage("Puntos de pago y atención", "No hay puntos de pago y atención en la zona.");
        }

        /// <summary>
        /// Muestra (mostrar true) u oculta los puntos con el código puntoPago y redibuja el mapa.
        /// </summary>
        public void RedrawPinsOnMap(CustomMap map, string puntoPago, bool mostrar)
        {
            // Compares the code as a string, for example "7". ListaFiltros is not touched here.
            foreach (var item in ListaCoordenadas.Where(x => x.cd_PuntoPago == puntoPago))
                item.Visible = mostrar;
            Redibujar(map);
        }

        /// <summary>
        /// Un pin por punto visible (al tocarlo abre su detalle) más el de la posición seleccionada; la
        /// lista queda con los mismos puntos.
        /// </summary>
        private void Redibujar(CustomMap map)
        {
            // Clears both the map pins and the custom pin list. The new list is the same instance
            // as App.CustomPins, so anything that reads App.CustomPins sees the pins added below.
            map.Pins.Clear();
            map.CustomPins = new List<CustomPin>();
            App.CustomPins = map.CustomPins;
            // ToList evaluates the filter once, so the pins, the list and the title all come from
            // the same set.
            var visibles = ListaCoordenadas.Where(x => x.Visible).ToList();
            foreach (var item in visibles)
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
                // Each new pin gets the handler. The old pins were cleared above, so handlers do
                // not pile up across redraws.
                pin.Clicked += Pin_ClickedAsync;
                map.CustomPins.Add(pin);
                map.Pins.Add(pin);
            }
            // The position pin goes only into map.Pins, not into CustomPins, and uses code "0", so
            // App.CustomPins holds only real points.
            map.Pins.Add(new CustomPin
            {
                Address = "",
                Label = "Posición seleccionada",
                Position = PosicionSeleccionada,
                Type = PinType.Generic,
                EsPuntoPago = "0"
            });
            // The list shows exactly the same points as the map.
            ListPuntosPagosAtencion = new ObservableCollection<CoordenadaResponse>(visibles);

            // pagos means some visible point has a code other than 7 and 8, and oficinas means
            // some visible point has code 7. With visible codes {2,8} the title is "Puntos de
            // pago". With {7,8} or just {8} it is "Oficinas de atención". With {1,7}, or with
            // nothing visible, it is "Puntos de pago y atención".
            bool pagos = visibles.Any(x => x.cd_PuntoPago != "7" && x.cd_PuntoPago != "8");
            bool oficinas = visibles.Any(x => x.cd_PuntoPago == "7");
            titleSelec = pagos && !oficinas ? "Puntos de pago" : !pagos && visibles.Count > 0 ? "Oficinas de atención" : "Puntos de pago y atención";
        }

        private async void Pin_ClickedAsync(object sender, EventArgs e)
        {
            // The sender is the tapped CustomPin, and its data fills the detail page.
            await App.Navigator.PushAsync(new DetallePinPage((CustomPin)sender));
        }

        public async void PositionOnMap(object sender, EventArgs e)
        {
            // Refreshes around the map's stored position rather than reading the GPS again, unlike
            // TapGpsActual.
            await RefreshMapa(CurrentMapa, CurrentMapa.CurrentMapPosition);
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand.
        /// </summary>
        public ICommand BusquedaExtendidaCommand { get { return new RelayCommand(BusquedaExtendida); } }
        private void BusquedaExtendida()
        {
            // The arguments are placeholders that PositionOnMap ignores.
            PositionOnMap(new object(), new EventArgs());
        }

        public ICommand TapGpsActualCommand { get { return new RelayCommand(TapGpsActual); } }
        private async void TapGpsActual()
        {
            try
            {
                // Takes a new fix, again with a 10 second timeout, and stores it on the map before
                // refreshing.
                Posicion = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
                CurrentMapa.CurrentMapPosition = new Position(Posicion.Latitude, Posicion.Longitude);
                await RefreshMapa(CurrentMapa, CurrentMapa.CurrentMapPosition);
            }
            catch (Exception ex)
            {
                // RefreshMapa may already have turned the indicator on before it threw, so it is
                // turned off here before the exception text is shown.
                IsRunning = false;
                await messagingService.ShowMessage("Error", ex.Message);
            }
        }

        /// <summary>
        /// "¿Qué buscas?": "Todas", "PuntoPago" (las redes y las oficinas que reciben pagos) u "Ofocina"
        /// (las oficinas); desde la lista llega el GenericMenuItem con su texto.
        /// </summary>
        public ICommand PuntosBuscarItemCommand { get { return new RelayCommand<object>(PuntosBuscarItem); } }
        private void PuntosBuscarItem(object opcion)
        {
            // Accepts either a plain string, such as "PuntoPago" from a command parameter, or the
            // GenericMenuItem tapped in PuntosBuscarItems.
            string texto = opcion as string ?? (opcion as GenericMenuItem)?.texto;
            foreach (var item in ListaCoordenadas)
            {
                // Choosing payment points hides only code 7, so code 8 offices that take payments
                // appear in both choices. Choosing offices shows codes 7 and 8. Any other text,
                // including "Todas" and null, shows everything.
                switch (texto)
                {
                    case "PuntoPago":
                    case "Puntos de pago":
                        item.Visible = item.cd_PuntoPago != "7";
                        break;
                    case "Ofocina":
                    case "Oficinas de atención":
                        item.Visible = item.cd_PuntoPago == "7" || item.cd_PuntoPago == "8";
                        break;
                    default:
                        item.Visible = true;
                        break;
                }
            }
            // A switch ends up on only if some point of its code is still visible. For example,
            // with points of codes 2 and 7 and the choice "Oficinas de atención", switch 1 (code
            // 2) turns off, switch 6 (code 7) stays on, and switch 7 turns off because there are
            // no code 8 points.
            for (int i = 0; i < ListaFiltros.Count; i++)
                ListaFiltros[i].Seleccionado = ListaCoordenadas.Any(x => x.cd_PuntoPago == (i + 1).ToString() && x.Visible);
            // Assigning a new collection that holds the same items raises PropertyChanged for
            // ListaFiltros, so the bound switches refresh.
            ListaFiltros = new ObservableCollection<GenericMenuItem>(ListaFiltros);
            // Closes the "¿Qué buscas?" list.
            IsVisiblePuntosBuscar = false;
            Redibujar(CurrentMapa);
        }

        /// <summary>
        /// "Buscar" de la página de filtros: muestra solo los tipos encendidos y vuelve al mapa.
        /// </summary>
        public ICommand FiltrarCommand { get { return new RelayCommand(Filtrar); } }
        private async void Filtrar()
        {
            // Applies each switch to its code, i + 1. Points whose code is outside 1 to 8 keep
            // their current flag.
            for (int i = 0; i < ListaFiltros.Count; i++)
            {
                // Declared inside the loop so that each Where closure captures that iteration's
                // code.
                string codigo = (i + 1).ToString();
                foreach (var item in ListaCoordenadas.Where(x => x.cd_PuntoPago == codigo))
                    item.Visible = ListaFiltros[i].Seleccionado;
            }
            Redibujar(CurrentMapa);
            // Returns to the map after the pins are redrawn.
            await App.Navigator.PopAsync();
        }

        public ICommand LimpiarFiltrarCommand { get { return new RelayCommand(LimpiarFiltrar); } }
        /// <summary>
        /// Shows every point and turns every switch back on. Unlike Filtrar, it stays on the filter
        /// page.
        /// </summary>
        private void LimpiarFiltrar()
        {
            foreach (var item in ListaCoordenadas)
                item.Visible = true;
            ListaFiltros = CrearFiltros();
            Redibujar(CurrentMapa);
        }

        /// <summary>
        /// "Ir": abre la ruta desde la posición del GPS hasta el punto; desde la lista vuelve al mapa.
        /// </summary>
        public ICommand TapImageCommand { get { return new RelayCommand<CoordenadaResponse>(TrazarRuta); } }
        private async void TrazarRuta(CoordenadaResponse coordenada)
        {
            // Does nothing until there is a GPS fix or when no point is given.
            if (Posicion == null || coordenada == null)
                return;
            // FormattableString.Invariant formats the coordinates with '.' whatever the device
            // culture, so 10.5 is never written as 10,5, which would break the comma-separated
            // saddr and daddr values.
            Device.OpenUri(new Uri(FormattableString.Invariant($"http://maps.google.com/maps?saddr={Posicion.Latitude},{Posicion.Longitude}&daddr={coordenada.latitud},{coordenada.longitud}&directionsmode=transit")));
            // Pops only when the route was opened from the list page, so the user comes back to
            // the map.
            if (App.Navigator.CurrentPage is PuntosPagoListarPage)
                await App.Navigator.PopAsync();
        }
        #endregion
    }
}
