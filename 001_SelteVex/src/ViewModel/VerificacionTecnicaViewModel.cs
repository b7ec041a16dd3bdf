/*
 * Looks up a technician by the code the user types, through ApiService.GetContratista, and exposes
 * the result as bindable properties. Each change to NumDocumento runs its setter, which recomputes
 * IsVisibleButton and ColorButton. buscarTecnicoCommand runs BuscarTecnico, which keeps IsRunning
 * on while the request is in progress and shows a message if the call throws. If no technician
 * comes back it opens the AdvertenciaTecnicoPage popup; otherwise it copies the record's fields
 * and decodes its photo, then shows the details.
 */
using System;
using System.IO;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Rg.Plugins.Popup.Services;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Tools;
using SelteVex.View;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Verificación de técnico: con el código del carné trae la foto y los datos del técnico; un
    /// código que no existe muestra la advertencia con la línea de atención.
    /// </summary>
    public class VerificacionTecnicaViewModel : BaseViewModel
    {
        private ApiService apiService;
        private MessagingService messagingService;

        public VerificacionTecnicaViewModel()
        {
            apiService = new ApiService();
            messagingService = new MessagingService();
            // NumDocumento starts null and its setter has not run yet, so the colour is set here
            // to the same grey the setter uses for an empty code.
            ColorButton = Color.Gray;
        }

        #region Propiedades

        /// <summary>
        /// Código del carné; el botón se habilita cuando hay uno.
        /// </summary>
        private string _NumDocumento;
        public string NumDocumento
        {
            get { return _NumDocumento; }
            set
            {
                SetValue(ref _NumDocumento, value);
                // Whitespace counts as empty: "   " gives false and the grey colour, matching the
                // guard at the start of BuscarTecnico.
                IsVisibleButton = !string.IsNullOrWhiteSpace(value);
                ColorButton = IsVisibleButton ? Color.FromHex("#139EDF") : Color.Gray;
            }
        }

        private bool _IsVisibleButton;
        public bool IsVisibleButton
        {
            get { return _IsVisibleButton; }
            set { SetValue(ref _IsVisibleButton, value); }
        }

        private Color _ColorButton;
        public Color ColorButton
        {
            get { return _ColorButton; }
            set { SetValue(ref _ColorButton, value); }
        }

        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { SetValue(ref _IsRunning, value); }
        }

        /// <summary>
        /// Muestra la foto y los datos del técnico encontrado.
        /// </summary>
        private bool _IsVisibleDet;
        public bool IsVisibleDet
        {
            get { return _IsVisibleDet; }
            set { SetValue(ref _IsVisibleDet, value); }
        }

        private bool _SinFoto;
        public bool SinFoto
        {
            get { return _SinFoto; }
            set { SetValue(ref _SinFoto, value); }
        }

        private ImageSource _Foto;
        public ImageSource Foto
        {
            get { return _Foto; }
            set { SetValue(ref _Foto, value); }
        }

        private string _Cedula;
        public string Cedula
        {
            get { return _Cedula; }
            set { SetValue(ref _Cedula, value); }
        }

        private string _Nombre;
        public string Nombre
        {
            get { return _Nombre; }
            set { SetValue(ref _Nombre, value); }
        }

        private string _Apellidos;
        public string Apellidos
        {
            get { return _Apellidos; }
            set { SetValue(ref _Apellidos, value); }
        }

        private string _EmpreContrat;
        public string EmpreContrat
        {
            get { return _EmpreContrat; }
            set { SetValue(ref _EmpreContrat, value); }
        }

        private string _Cargo;
        public string Cargo
        {
            get { return _Cargo; }
            set { SetValue(ref _Cargo, value); }
        }

        #endregion

        /// <summary>
        /// Each read builds a new RelayCommand with no CanExecute, so BuscarTecnico checks for an
        /// empty code itself.
        /// </summary>
        public ICommand buscarTecnicoCommand
        {
            get { return new RelayCommand(BuscarTecnico); }
        }

        /// <summary>
        /// async void because RelayCommand takes an Action. The caller does not wait for it, so
        /// IsRunning is the only sign that a search is under way.
        /// </summary>
        private async void BuscarTecnico()
        {
            if (string.IsNullOrWhiteSpace(NumDocumento))
            {
                return;
            }

            IsRunning = true;
            Contratista tecnico;
            try
            {
                // Trim turns " 123 " into "123" before the request. Any exception, whatever its
                // kind, is reported as a connection problem.
                tecnico = await apiService.GetContratista(NumDocumento.Trim());
            }
            catch (Exception)
            {
                // IsRunning is cleared before the message is awaited, so the busy flag does not
                // stay on while the message is shown.
                IsRunning = false;
                await messagingService.ShowMessage("Verificación de técnico", "No fue posible consultar el código. Verifique su conexión a internet.");
                return;
            }
            IsRunning = false;

            if (tecnico == null)
            {
                // The old values are hidden but not cleared, so a previous technician's data does
                // not stay visible behind the warning for an unknown code.
                IsVisibleDet = false;
                await PopupNavigation.Instance.PushAsync(new AdvertenciaTecnicoPage());
                return;
            }

            // All fields are filled before IsVisibleDet turns on, so the details become visible
            // already complete.
            Cedula = tecnico.Cedula;
            Nombre = tecnico.Nombre;
            Apellidos = tecnico.Apellidos;
            EmpreContrat = tecnico.EmpreContrat;
            Cargo = tecnico.Cargo;
            // Null and "" both count as no photo. Foto is then set to null, so an earlier
            // technician's photo is not kept.
            SinFoto = string.IsNullOrEmpty(tecnico.Foto);
            if (SinFoto)
            {
                Foto = null;
            }
            else
            {
                var bytes = Convert.FromBase64String(tecnico.Foto);
                // The bytes are decoded once. The factory then makes a new MemoryStream over the
                // same array each time the image source asks for a stream.
                Foto = ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            IsVisibleDet = true;
        }
    }
}
