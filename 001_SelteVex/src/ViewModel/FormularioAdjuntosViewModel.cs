using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Tools;
using SelteVex.View;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Lo común de la denuncia de fraude y del reporte de daños: los datos de contacto, la póliza
    /// (con su referencia anterior) y los adjuntos, fotos y videos de la cámara o de la galería que
    /// al enviar se suben a un contenedor de Azure.
    /// </summary>
    public abstract class FormularioAdjuntosViewModel : BaseViewModel
    {
        /// <summary>
        /// Tamaño máximo de cada adjunto, el que anuncia el formulario.
        /// </summary>
        public const long TamanoMaximo = 10 * 1024 * 1024;

        protected ApiService apiService;
        protected MessagingService messagingService;

        protected FormularioAdjuntosViewModel()
        {
            apiService = new ApiService();
            messagingService = new MessagingService();
            LstFileForManager = new ObservableCollection<FileModel>();
            ActualizarAdjuntos();
        }

        #region Propiedades

        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { SetValue(ref _IsRunning, value); }
        }

        /// <summary>
        /// Falso mientras se abre el editor de la descripción, para no abrir dos.
        /// </summary>
        public bool ComentEditorPopup { get; set; } = true;

        private string _Nombre;
        public string Nombre
        {
            get { return _Nombre; }
            set { SetValue(ref _Nombre, value); }
        }

        private string _Correo;
        public string Correo
        {
            get { return _Correo; }
            set { SetValue(ref _Correo, value); }
        }

        private string _Telefono;
        public string Telefono
        {
            get { return _Telefono; }
            set { SetValue(ref _Telefono, value); }
        }

        private string _Poliza;
        public string Poliza
        {
            get { return _Poliza; }
            set { SetValue(ref _Poliza, value); }
        }

        private string _PolizaAs400;
        public string PolizaAs400
        {
            get { return _PolizaAs400; }
            set { SetValue(ref _PolizaAs400, value); }
        }

        public ObservableCollection<FileModel> LstFileForManager { get; }

        private bool _SinFotosAdjuntas;
        public bool SinFotosAdjuntas
        {
            get { return _SinFotosAdjuntas; }
            set { SetValue(ref _SinFotosAdjuntas, value); }
        }

        /// <summary>
        /// Marca junto a "Cargar foto" cuando hay al menos una foto adjunta; null sin fotos.
        /// </summary>
        private ImageSource _FotoOk;
        public ImageSource FotoOk
        {
            get { return _FotoOk; }
            set { SetValue(ref _FotoOk, value); }
        }

        private ImageSource _ImgVideoOk;
        public ImageSource ImgVideoOk
        {
            get { return _ImgVideoOk; }
            set { SetValue(ref _ImgVideoOk, value); }
        }

        #endregion

        #region Comandos

        /// <summary>
        /// "foto" o "video": abre la selección de cámara o galería para ese tipo.
        /// </summary>
        public ICommand AttachFilesCommand
        {
            get { return new RelayCommand<string>(AttachFiles); }
        }

        public ICommand VerListadoCommand
        {
            get { return new RelayCommand(VerListado); }
        }

        public ICommand EliminarRecursoCommand
        {
            get { return new RelayCommand<FileModel>(EliminarRecurso); }
        }

        public ICommand TakePhotoCommand
        {
            get { return new RelayCommand(async () => await Adjuntar("foto", true)); }
        }

        public ICommand TakeVideoCommand
        {
            get { return new RelayCommand(async () => await Adjuntar("video", true)); }
        }

        public ICommand AttachPhotoCommand
        {
            get { return new RelayCommand(async () => await Adjuntar("foto", false)); }
        }

        public ICommand AttachVideoCommand
        {
            get { return new RelayCommand(async () => await Adjuntar("video", false)); }
        }

        #endregion

        #region Adjuntos

        /// <summary>
        /// La página emergente que lista los adjuntos de este formulario.
        /// </summary>
        protected abstract PopupPage ListadoAdjuntos();

        /// <summary>
        /// Carpeta de la cámara donde quedan las fotos y videos tomados para este formulario.
        /// </summary>
        protected abstract string Carpeta { get; }

        private async void AttachFiles(string tipo)
        {
            await PopupNavigation.Instance.PushAsync(new SelecFuenteMediaPage(tipo, this));
        }

        private async void VerListado()
        {
            await PopupNavigation.Instance.PushAsync(ListadoAdjuntos());
        }

        private void EliminarRecurso(FileModel archivo)
        {
            LstFileForManager.Remove(archivo);
            ActualizarAdjuntos();
        }

        /// <summary>
        /// Toma (camara) o elige de la galería una foto o un video y lo agrega a los adjuntos con la
        /// posición del teléfono; luego cierra la selección de origen. Cancelar deja la selección
        /// abierta; un archivo de más de 10MB no se agrega.
        /// </summary>
        private async Task Adjuntar(string tipo, bool camara)
        {
            var media = CrossMedia.Current;
            await media.Initialize();
            bool foto = tipo == "foto";
            bool disponible = camara
                ? media.IsCameraAvailable && (foto ? media.IsTakePhotoSupported : media.IsTakeVideoSupported)
                : (foto ? media.IsPickPhotoSupported : media.IsPickVideoSupported);
            if (!disponible)
            {
                await messagingService.ShowMessage("Adjuntos", camara ? "La cámara no está disponible." : "La galería no tiene archivos para adjuntar.");
                return;
            }

            var estado = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (estado != PermissionStatus.Granted)
            {
                var resultados = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                resultados.TryGetValue(Permission.Storage, out estado);
            }
            if (estado != PermissionStatus.Granted)
            {
                await messagingService.ShowMessage("Adjuntos", "Debe otorgar permisos de acceso al almacenamiento para adjuntar archivos.");
                return;
            }

            string nombre = tipo + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            MediaFile archivo;
            if (foto)
            {
                archivo = camara
                    ? await media.TakePhotoAsync(new StoreCameraMediaOptions { Directory = Carpeta, Name = nombre + ".jpg", PhotoSize = PhotoSize.Medium, CompressionQuality = 80 })
                    : await media.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Medium });
            }
            else
            {
                archivo = camara
                    ? await media.TakeVideoAsync(new StoreVideoOptions { Directory = Carpeta, Name = nombre + ".mp4", Quality = VideoQuality.Medium, DesiredLength = TimeSpan.FromMinutes(1) })
                    : await media.PickVideoAsync();
            }
            if (archivo == null)
            {
                return;
            }

            if (new FileInfo(archivo.Path).Length > TamanoMaximo)
            {
                await messagingService.ShowMessage("Adjuntos", "El archivo supera el tamaño máximo de 10MB.");
                return;
            }

            var posicion = await PosicionActual();
            LstFileForManager.Add(new FileModel
            {
                FilePath = archivo.Path,
                Sw = tipo,
                Latitud = posicion?.Latitude ?? 0,
                Longitud = posicion?.Longitude ?? 0
            });
            ActualizarAdjuntos();
            await PopupNavigation.Instance.PopAsync();
        }

        protected void ActualizarAdjuntos()
        {
            SinFotosAdjuntas = LstFileForManager.Count == 0;
            FotoOk = LstFileForManager.Any(f => f.Sw == "foto") ? ImageSource.FromFile("listaVerifi50.png") : null;
            ImgVideoOk = LstFileForManager.Any(f => f.Sw == "video") ? ImageSource.FromFile("listaVerifi50.png") : null;
        }

        /// <summary>
        /// Sube cada adjunto al contenedor y devuelve sus anexos, en el orden de la lista.
        /// </summary>
        protected async Task<List<Anexo>> SubirAdjuntos(string contenedor)
        {
            var anexos = new List<Anexo>();
            foreach (var archivo in LstFileForManager.ToList())
            {
                anexos.Add(await apiService.SubirAdjunto(contenedor, archivo));
            }
            return anexos;
        }

        /// <summary>
        /// Envía el formulario: con un campo faltante o sin conexión muestra su mensaje; si no, sube
        /// los adjuntos al contenedor y llama a enviar con sus anexos. Un rechazo del servicio
        /// (InvalidOperationException) muestra su texto y cualquier otro error errorEnvio. Devuelve
        /// false cuando no se envió.
        /// </summary>
        protected async Task<bool> Enviar(string titulo, string faltante, string contenedor, string errorEnvio, Func<List<Anexo>, Task> enviar)
        {
            if (faltante != null)
            {
                await messagingService.ShowMessage(titulo, faltante);
                return false;
            }
            if (!CrossConnectivity.Current.IsConnected)
            {
                await messagingService.ShowMessage("Conectividad", "Verifique su conexión a internet.");
                return false;
            }

            IsRunning = true;
            try
            {
                await enviar(await SubirAdjuntos(contenedor));
            }
            catch (InvalidOperationException ex)
            {
                IsRunning = false;
                await messagingService.ShowMessage(titulo, ex.Message);
                return false;
            }
            catch (Exception)
            {
                IsRunning = false;
                await messagingService.ShowMessage(titulo, errorEnvio);
                return false;
            }
            IsRunning = false;
            return true;
        }

        /// <summary>
        /// La posición del teléfono, o null si no hay señal en 5 segundos.
        /// </summary>
        protected static async Task<Plugin.Geolocator.Abstractions.Position> PosicionActual()
        {
            try
            {
                return await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(5));
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Póliza con referencia anterior

        public async Task<bool> validarPolizaAs400(string poliza)
        {
            return !string.IsNullOrWhiteSpace(poliza) && await apiService.ValidarPolizaAs400(poliza);
        }

        public async Task<string> getPolizaAquacis(string poliza)
        {
            return await apiService.GetPolizaAquacis(poliza);
        }

        public async void ShowPopupCambioPolizaPQR(string poliza)
        {
            await PopupNavigation.Instance.PushAsync(new PopUpCambioPolizaPQR(poliza));
        }

        #endregion

        /// <summary>
        /// Deja el formulario vacío, sin adjuntos.
        /// </summary>
        public virtual void LimpiarCampos()
        {
            Nombre = Correo = Telefono = Poliza = PolizaAs400 = null;
            LstFileForManager.Clear();
            ActualizarAdjuntos();
        }

        protected static bool CorreoValido(string correo)
        {
            return !string.IsNullOrWhiteSpace(correo) && Regex.IsMatch(correo.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// "Nombres y apellidos" en un solo campo: la primera palabra es el nombre y el resto los
        /// apellidos.
        /// </summary>
        protected static string[] PartirNombre(string nombreCompleto)
        {
            var partes = (nombreCompleto ?? string.Empty).Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            return new[] { partes.Length > 0 ? partes[0] : string.Empty, partes.Length > 1 ? partes[1].Trim() : string.Empty };
        }
    }
}
