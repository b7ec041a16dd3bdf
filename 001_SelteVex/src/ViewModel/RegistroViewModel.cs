using SelteVex.DataBase;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Formulario de registro (RegistroPage y FechaInputPopUp comparten esta instancia). Al registrar
    /// guarda el usuario en el teléfono y deja en App lo que leen las demás pantallas, entre ello el
    /// código que CodigoPage compara.
    /// </summary>
    public class RegistroViewModel : INotifyPropertyChanged
    {
        private static RegistroViewModel instance;

        public static RegistroViewModel GetInstance()
        {
            if (instance == null)
            {
                instance = new RegistroViewModel();
            }
            return instance;
        }

        MessagingService messagingService;
        ApiService apiService;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        bool aceptaTerminosYCondiciones;
        public bool AceptaTerminosYCondiciones
        {
            get { return aceptaTerminosYCondiciones; }
            set { aceptaTerminosYCondiciones = value; OnPropertyChanged(nameof(AceptaTerminosYCondiciones)); }
        }

        bool isRunning;
        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; OnPropertyChanged(nameof(IsRunning)); }
        }

        string nombre;
        public string Nombre
        {
            get { return nombre; }
            set { nombre = value; OnPropertyChanged(nameof(Nombre)); }
        }

        string nic;
        public string NIC
        {
            get { return nic; }
            set { nic = value; OnPropertyChanged(nameof(NIC)); }
        }

        string numeroCelular;
        public string NumeroCelular
        {
            get { return numeroCelular; }
            set { numeroCelular = value; OnPropertyChanged(nameof(NumeroCelular)); }
        }

        string correoElectronico;
        public string CorreoElectronico
        {
            get { return correoElectronico; }
            set { correoElectronico = value; OnPropertyChanged(nameof(CorreoElectronico)); }
        }

        string numeroDocumento;
        public string NumeroDocumento
        {
            get { return numeroDocumento; }
            set { numeroDocumento = value; OnPropertyChanged(nameof(NumeroDocumento)); }
        }

        /// <summary>
        /// "MM/dd/yyyy", la escribe FechaInputPopUp.
        /// </summary>
        string fechaNacimiento;
        public string FechaNacimiento
        {
            get { return fechaNacimiento; }
            set { fechaNacimiento = value; OnPropertyChanged(nameof(FechaNacimiento)); }
        }

        bool fechaNacimientoSelected;
        public bool FechaNacimientoSelected
        {
            get { return fechaNacimientoSelected; }
            set { fechaNacimientoSelected = value; OnPropertyChanged(nameof(FechaNacimientoSelected)); }
        }

        public ObservableCollection<TipoDocumento> TipoDocumentos { get; } = new ObservableCollection<TipoDocumento>();

        /// <summary>
        /// El usuario que arma RegistroPage antes de llamar al servicio.
        /// </summary>
        public Usuario UsuarioLocal { get; set; }

        private RegistroViewModel()
        {
            messagingService = new MessagingService();
            apiService = new ApiService();
            CargarTiposDocumento();
        }

        private async void CargarTiposDocumento()
        {
            try
            {
                foreach (var tipo in await apiService.GetTiposIdentificacion())
                {
                    TipoDocumentos.Add(tipo);
                }
            }
            catch (Exception ex)
            {
                LogService.LogData("Tipos de identificación: " + ex.Message);
            }
        }

        /// <summary>
        /// Revisa los datos del formulario que RegistroPage no revisa (el nombre y la fecha los revisa
        /// la página); muestra el primer error.
        /// </summary>
        public async Task<bool> ValidarEntradas2(int tipoDocumento, string numeroDocumento, bool aceptaTerminos)
        {
            string error = null;
            if (string.IsNullOrWhiteSpace(NIC) || !long.TryParse(NIC, out _))
            {
                error = "Debe ingresar un número de póliza válido.";
            }
            else if (string.IsNullOrEmpty(NumeroCelular) || NumeroCelular.Length != 10 || !long.TryParse(NumeroCelular, out _))
            {
                error = "Debe ingresar un número de celular de 10 dígitos.";
            }
            else if (string.IsNullOrWhiteSpace(CorreoElectronico) || !Regex.IsMatch(CorreoElectronico.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                error = "Debe ingresar un correo electrónico válido.";
            }
            else if (tipoDocumento == 0)
            {
                error = "Debe seleccionar el tipo de documento.";
            }
            else if (string.IsNullOrWhiteSpace(numeroDocumento))
            {
                error = "Debe ingresar el número de documento.";
            }

            if (error != null)
            {
                await messagingService.ShowMessage("Error", error);
                return false;
            }

            // Sin aceptar los términos no hay registro: se muestra la autorización que se pide.
            if (!aceptaTerminos)
            {
                await PopupNavigation.Instance.PushAsync(new AutorizacionTerminosPage());
                return false;
            }

            AceptaTerminosYCondiciones = true;
            App.AceptaTermino = true;
            return true;
        }

        /// <summary>
        /// Registra a UsuarioLocal en el servicio; null (con el mensaje ya mostrado) si falla. Con la
        /// respuesta guarda el usuario en el teléfono y deja en App sus datos y el código enviado.
        /// </summary>
        public async Task<ResponseRegistroUsuario> RegistroUsuario(string idUsuarioDnn, RegistroRequest request)
        {
            ResponseRegistroUsuario response;
            try
            {
                response = await apiService.RegistrarUsuario(idUsuarioDnn, request);
            }
            catch (Exception ex)
            {
                await messagingService.ShowMessage("Registro", ex.Message);
                return null;
            }

            // RegistroPage deja un espacio delante de los apellidos (lo usa para ContactName).
            UsuarioLocal.ApellidoUsuario = UsuarioLocal.ApellidoUsuario?.Trim();
            App.CodigoSecondStep = response.Pin;
            App.NIC = NIC;
            App.NumeroCelular = UsuarioLocal.NumeroCelular.ToString();
            App.Nombre = UsuarioLocal.NombreUsuario;
            App.Apellidos = UsuarioLocal.ApellidoUsuario;
            App.CorreoElectronico = UsuarioLocal.CorreoElectronico;
            App.NumeroDocumento = UsuarioLocal.NumeroDocumento;
            App.TipoDocumento = UsuarioLocal.TipoDocumento;
            App.IdUsuarioDnn = UsuarioLocal.IdUsuarioDnn;

            // Un solo usuario en el teléfono: un registro nuevo reemplaza los datos del anterior.
            var dataBaseService = new DataBaseService();
            var anterior = dataBaseService.GetUsuario();
            if (anterior.Id != 0)
            {
                UsuarioLocal.Id = anterior.Id;
                new DataAccess().Update(UsuarioLocal);
            }
            else
            {
                dataBaseService.InsertUsuario(UsuarioLocal);
            }

            Application.Current.Properties["nombreUsuario"] = UsuarioLocal.NombreUsuario;
            Preferences.Set("TipoDocumento", UsuarioLocal.TipoDocumento.ToString());
            Preferences.Set("NumeroCelularRegistro", App.NumeroCelular);
            return response;
        }
    }
}
