/*
 * Runs a map screen that centers on the device's GPS position, drops a marker there and lists the
 * fincas the API returns for those coordinates. The constructor starts InicializarAsync, which
 * reads the GPS and then calls RefreshMapa. RefreshMapa is also reached through
 * BusquedaExtendidaCommand, which first increments contadorTaps. That counter is shared state:
 * once it is above zero, each refresh clears the map's pins before adding the new marker.
 * ValidarNIC checks a policy number for the stored user and navigates to the damage report or to
 * registration.
 */
using SelteVex.CustomRenderers;
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Plugin.Geolocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace SelteVex.ViewModel
{
    public class FincaViewModel : INotifyPropertyChanged
    {
        public ApiService apiService;
        public NavigationService navigationService;
        public MessagingService messagingService;
        public DataBaseService dataBaseService;
        /// <summary>
        /// Counts extended searches; RefreshMapa clears existing pins only while this is above
        /// zero.
        /// </summary>
        public int contadorTaps;

        private CustomMap currentMap;

        public FincaViewModel(CustomMap MainMap)
        {
            this.apiService = new ApiService();
            this.navigationService = new NavigationService();
            this.messagingService = new MessagingService();
            this.dataBaseService = new DataBaseService();
            // Async void: it runs until its first await, so IsRunning and Fincas below are
            // assigned while the GPS read is still pending.
            this.InicializarAsync(MainMap);
            this.IsRunning = false;
            this.Fincas = new ObservableCollection<Finca>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<Finca> _fincas { get; set; }
        public ObservableCollection<Finca> Fincas
        {
            get { return this._fincas; }
            set
            {
                if (this._fincas != value)
                    this._fincas = value;

                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Fincas"));
            }
        }

        private bool _IsRunning { get; set; }
        public bool IsRunning
        {
            get { return this._IsRunning; }
            set
            {
                if (this._IsRunning != value)
                    this._IsRunning = value;

                this.PropertyChanged?.Invoke
                    (this, new PropertyChangedEventArgs("IsRunning"));
            }

        }

        /// <summary>
        /// Holds the map given to InicializarAsync so BusquedaExtendida can refresh the same map
        /// later.
        /// </summary>
        public CustomMap CurrentMapa
        {
            get { return this.currentMap; }
            set { this.currentMap = value; }
        }

        public async void InicializarAsync(CustomMap MainMap)
        {
            this.CurrentMapa = MainMap;
            var locator = CrossGeolocator.Current;
            var position = new Plugin.Geolocator.Abstractions.Position();
            try
            {
                // Waits at most 5 seconds; a timeout or disabled GPS lands in the catch.
                position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(5000));
                MainMap.CurrentMapPosition = new Position(position.Latitude, position.Longitude);
            }
            catch (Exception)
            {
                await this.messagingService.ShowMessage("Error GPS", "debe activar el GPS del dispositivo.");
                // Returns without refreshing, so no marker is placed and Fincas stays empty.
                return;
            }

            await this.RefreshMapa(MainMap, new Position(position.Latitude, position.Longitude));
        }

        public async Task RefreshMapa(CustomMap MainMap, Position posicion)
        {
           var pinBase = new CustomPin
                    {
                        Address = "",
                        Label = "Posición seleccionada",
                        Position = new Position(posicion.Latitude, posicion.Longitude),
                        Type = PinType.Generic,
                        EsPuntoPago = "0"
                    };

            try
            {
                // On the first load the counter is 0 and existing pins are kept; after an extended
                // search the map is emptied so only the new marker remains.
                if (contadorTaps > 0)
                {
                    MainMap.Pins.Clear();
                }
                
                MainMap.Pins.Add(pinBase);
            }
            catch(Exception ex)
            {
                // Pin errors are caught and ignored so the map still moves and the fincas are
                // still loaded.
                var mensaje = ex.Message;
            }

            MainMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                                new Position(posicion.Latitude, posicion.Longitude), Distance.FromMeters(500)));

            ObservableCollection<Finca> listado = new ObservableCollection<Finca>();
            // Coordinates are sent with '.' as the decimal separator whatever the culture, e.g.
            // "4,6097" becomes "4.6097".
            List<Finca> lstCoordenadas = await this.apiService.GetFincas(posicion.Latitude.ToString().Replace(',', '.'), posicion.Longitude.ToString().Replace(',', '.'));
            // Reset before the null check so a null API result leaves an empty list rather than
            // the previous results.
            this.Fincas = new ObservableCollection<Finca>();
            if (lstCoordenadas != null)
            {
                for (int i = 0; i < lstCoordenadas.Count; i++)
                {
                    var finca = lstCoordenadas[i];
                    listado.Add(finca);
                }

                this.Fincas = listado;
            }
        }

        public async void ValidarNIC(string nicSeleccionado)
        {
            Usuario us = this.dataBaseService.GetUsuario("");
            string response = await this.apiService.ValidarNIC(nicSeleccionado, us.CorreoElectronico);
            if (response == "NIC no existe")
            {
                await this.messagingService.ShowMessage("Validar Póliza", response);
            }
            else
            {
                ValidacionNicResponse jsonmensaje = new ValidacionNicResponse();
                jsonmensaje = JsonConvert.DeserializeObject<ValidacionNicResponse>(response);
                char[] delimiterChars = { '|' };
                // Poliza is expected as "respuesta|polizaInfo"; without a '|' polizaInfo is empty.
                // Only "ok|ok" opens the damage report.
                string[] words = jsonmensaje.Poliza.Split(delimiterChars);
                string respuesta = words[0];
                string polizaInfo = words.Length > 1 ? words[1] : string.Empty;
                // Any other pair, e.g. "ok|no" or a Poliza without '|', goes to registration.
                if ((respuesta == "ok") && (polizaInfo == "ok"))
                {
                    await this.navigationService.Navigate("FormularioReporteDano");
                }
                else
                {
                    DependencyService.Get<IMessage>().LongAlert("Para reportar daños se requiere que complete su registro en el portal de pagos.");
                    await this.navigationService.Navigate("RegistroPage");
                }

            }
        }

        public ICommand BusquedaExtendidaCommand
        {
            // A new RelayCommand is built on every read of the property.
            get { return new RelayCommand(BusquedaExtendida); }
        }

        private async void BusquedaExtendida()
        {
            // Incremented before the refresh so that this and every later refresh clears the old
            // pins.
            contadorTaps++;
            // Searches again around the map's CurrentMapPosition.
            await this.RefreshMapa(this.CurrentMapa, this.CurrentMapa.CurrentMapPosition);
        }

    }
}
