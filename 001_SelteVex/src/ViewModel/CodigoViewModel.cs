/*
 * Checks a code the user types against App.CodigoSecondStep and records each rejected or accepted
 * attempt in the local database. On success, it registers the current NIC as a favorite through
 * the API and names it with a fixed alias. The view binds Codigo, Validado and IsRunning, which
 * raise PropertyChanged when set. ValidarCodigoCommand runs the check, and SolicitarCodigo asks
 * the API to send a code by SMS.
 */
using SelteVex.Model;
using SelteVex.Services;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    public class CodigoViewModel : INotifyPropertyChanged
    {
        #region services

        /// <summary>
        /// Each service instance is created in the constructor and owned by this view model alone.
        /// </summary>
        MessagingService messagingService;
        DataBaseService dataBaseService;
        NavigationService navigationService;
        ApiService apiService;

        #endregion

        #region properties

        string codigo;
        public string Codigo
        {
            get { return codigo; }
            set
            {
                codigo = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Codigo)));
            }
        }
        bool validado;
        public bool Validado
        {
            get
            {
                return validado;
            }
            set
            {
                validado = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Validado)));
            }
        }
        bool _isRunning;
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                if (_isRunning != value)
                {
                    _isRunning = value;
                }
                // The event fires on every set, even when the value did not change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
            }
        }

        #endregion
        #region ctor
        public CodigoViewModel()
        {
            messagingService = new MessagingService();
            dataBaseService = new DataBaseService();
            navigationService = new NavigationService();
            apiService = new ApiService();
        }
        #endregion

        #region event
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region commands
        public ICommand ValidarCodigoCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand wrapping ValidarCodigo.
                return new GalaSoft.MvvmLight.Command.RelayCommand(async () => await ValidarCodigo());
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Checks run in order: empty, shorter than 8 characters, then different from
        /// App.CodigoSecondStep. For example, "1234567" stops at the length check and is never
        /// compared. Each failure shows a message, clears IsRunning and Validado, and returns.
        /// </summary>
        public async Task ValidarCodigo()
        {
            if (string.IsNullOrEmpty(Codigo))
            {
                await messagingService.ShowMessage("Error validando", "Debe ingresar el código a validar.");
                IsRunning = false;
                Validado = false;
                return;
            }

            if (Codigo.Length < 8)
            {
                await messagingService.ShowMessage("Error validando", "Código erroneo.");
                IsRunning = false;
                Validado = false;
                return;
            }

            if (Codigo != App.CodigoSecondStep)
            {
                await messagingService.ShowMessage("Validando código", "Código inválido.");
                IsRunning = false;
                Validado = false;
                // Only a mismatched code of valid length is stored, with Validado 0; empty and
                // short input leave no row.
                ValidarCodigo validarcodigo = new ValidarCodigo()
                {
                    Digitado = Codigo,
                    Validado = 0
                };
                dataBaseService.InsertValidarCodigo(validarcodigo);
                return;
            }

            // The success row stores the code with the current local time and Validado 1.
            CodigoValidacion codval = new CodigoValidacion()
            {
                Codigovalidacion = Codigo,
                Fecha = DateTime.Now,
                Validado = 1
            };
            dataBaseService.InsertCodigoValidacion(codval);

            await messagingService.ShowMessage("Validando código", "Se ha validado su código de manera correcta.");
            // Clearing Codigo raises PropertyChanged so a bound entry empties before the network
            // calls start.
            Codigo = string.Empty;
            Validado = true;

            var favreq = new FavoriteRequest()
            {
                CorreoElectronico = App.CorreoElectronico,
                IdUsuarioDnn = App.IdUsuarioDnn,
                Nic = App.NIC.ToString(),
                SuscribePoliza = false
            };

            // The request is built from App-wide user data, with SuscribePoliza set to false.
            var response = await apiService.AddFavoriteNic(favreq);

            // The alias is only set after the favorite was added without an error.
            if (!response.Error)
            {
                var editAlias = new EditAliasRequest()
                {
                    poliza = App.NIC.ToString(),
                    email = App.CorreoElectronico,
                    alias = "SIN ALIAS"
                };

                var resAlias = await apiService.EditFavoriteNic(editAlias);
            }
        }
        /// <summary>
        /// Because this is async void, callers cannot await it. The alert appears after the SMS
        /// call returns.
        /// </summary>
        public async void SolicitarCodigo()
        {
            await apiService.EnvioSMS(Convert.ToInt64(App.NumeroCelular));
            DependencyService.Get<Interfaces.IMessage>().ShortAlert("Se ha enviado un código de activación por SMS.");
        }
        #endregion

    }
}
