using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using SelteVex.Enum;
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Tools;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Reporte de daño de una vivienda por póliza: un favorito o una póliza digitada se valida y,
    /// si está en regla, abre el formulario del reporte con esa póliza.
    /// </summary>
    public class ReporteDanoNICViewModel : BaseViewModel
    {
        protected ApiService apiService;
        protected NavigationService navigationService;
        protected MessagingService messagingService;
        private readonly OrigenDano origen;

        public ReporteDanoNICViewModel() : this(OrigenDano.VIVIENDA)
        {
        }

        protected ReporteDanoNICViewModel(OrigenDano origen)
        {
            this.origen = origen;
            apiService = new ApiService();
            navigationService = new NavigationService();
            messagingService = new MessagingService();
            // No se ha consultado la dirección del servicio afectado: al escoger un favorito la
            // página toma la dirección del favorito.
            App.DireccionNicAfectado = "NoExisteDireccion";
            NicFavoritos = new ObservableCollection<NicFavorito>();
            CargarFavoritos();
        }

        private ObservableCollection<NicFavorito> _NicFavoritos;
        public ObservableCollection<NicFavorito> NicFavoritos
        {
            get { return _NicFavoritos; }
            set { SetValue(ref _NicFavoritos, value); }
        }

        private string _NIC;
        public string NIC
        {
            get { return _NIC; }
            set { SetValue(ref _NIC, value); }
        }

        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { SetValue(ref _IsRunning, value); }
        }

        public ICommand ValidarNIC
        {
            get { return new RelayCommand(Validar); }
        }

        /// <summary>
        /// Los favoritos del usuario, del servicio (sin conexión, los que ya había); al terminar
        /// quita el indicador de carga que la página muestra al abrir.
        /// </summary>
        private async void CargarFavoritos()
        {
            IEnumerable<ResponseFavorites> favoritos;
            try
            {
                favoritos = await apiService.GetFavoritos(App.CorreoElectronico, App.IdUsuarioDnn);
            }
            catch (Exception)
            {
                favoritos = App.ListaFavoritos;
            }
            NicFavoritos = new ObservableCollection<NicFavorito>((favoritos ?? Enumerable.Empty<ResponseFavorites>())
                .Select(f => new NicFavorito { nic = f.Nic, direccion = f.Direccion, alias = f.Alias, circuito = f.Circuito }));
            IsRunning = false;
        }

        /// <summary>
        /// Valida la póliza para el correo del usuario: "NIC no existe" se muestra; "ok|ok" abre el
        /// formulario del reporte; otra respuesta pide completar el registro.
        /// </summary>
        private async void Validar()
        {
            if (string.IsNullOrWhiteSpace(NIC))
            {
                await messagingService.ShowMessage("Validar Póliza", "Seleccione un favorito o ingrese la póliza.");
                return;
            }

            string nic = NIC.Trim();
            // Una póliza digitada (no la del favorito escogido) llega al formulario sin dirección:
            // allí se digita.
            if (nic != App.NicReporte)
            {
                App.NicReporte = nic;
                App.DireccionReporte = null;
            }
            App.OrigenDano = origen.ToString();

            IsRunning = true;
            string response;
            try
            {
                response = await apiService.ValidarNIC(nic, App.CorreoElectronico);
            }
            catch (Exception)
            {
                IsRunning = false;
                await messagingService.ShowMessage("Validar Póliza", "No fue posible validar la póliza. Verifique su conexión a internet.");
                return;
            }
            IsRunning = false;

            if (response == "NIC no existe")
            {
                await messagingService.ShowMessage("Validar Póliza", response);
                return;
            }

            string[] words = (JsonConvert.DeserializeObject<ValidacionNicResponse>(response)?.Poliza ?? string.Empty).Split('|');
            if (words[0] == "ok" && words.Length > 1 && words[1] == "ok")
            {
                await navigationService.Navigate("FormularioReporteDano");
            }
            else
            {
                DependencyService.Get<IMessage>().LongAlert("Para reportar daños se requiere que complete su registro en el portal de pagos.");
                await navigationService.Navigate("RegistroPage");
            }
        }
    }
}
