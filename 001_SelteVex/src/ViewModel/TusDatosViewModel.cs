/*
 * Shows the user's data, copied from App, and manages their favorite policies through ApiService.
 * InicializarLista loads the favorites into ListaNicFavoritos and App.ListaFavoritos. Adding,
 * deleting and renaming a favorite each call the service and then reload through InicializarLista.
 * Renaming is a two-step flow: TapEditAlias stores the favorite and its alias and opens
 * EditFavorite2Page with this instance, then AceptarAlias or CancelarAlias closes it. The
 * Btn…IsEnabled flags are turned off while their service calls run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Rg.Plugins.Popup.Services;
using SelteVex.Interfaces;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.Tools;
using SelteVex.View;
using Xamarin.Forms;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// "Tu información": datos del usuario y sus pólizas favoritas (agregar, cambiar alias, borrar).
    /// La página crea la instancia; los popups la toman con GetInstance().
    /// </summary>
    public class TusDatosViewModel : BaseViewModel
    {
        /// <summary>
        /// Each constructor run overwrites this, so it always holds the most recently created
        /// instance.
        /// </summary>
        private static TusDatosViewModel instance;

        /// <summary>
        /// When there is no instance yet, this creates one. The constructor stores it and starts
        /// loading the favorites, so later calls return that same object.
        /// </summary>
        public static TusDatosViewModel GetInstance()
        {
            if (instance == null)
            {
                return new TusDatosViewModel();
            }
            return instance;
        }

        private ApiService apiService;
        private MessagingService messagingService;
        /// <summary>
        /// Favorito cuyo alias se edita en EditFavorite2Page.
        /// </summary>
        private ResponseFavorites favoritoEditar;

        #region Propiedades

        private string _Nombre;
        public string Nombre
        {
            get { return _Nombre; }
            set { this.SetValue(ref _Nombre, value); }
        }

        private string _Celular;
        public string Celular
        {
            get { return _Celular; }
            set { this.SetValue(ref _Celular, value); }
        }

        private string _Email;
        public string Email
        {
            get { return _Email; }
            set { this.SetValue(ref _Email, value); }
        }

        private ObservableCollection<ResponseFavorites> _ListaNicFavoritos;
        public ObservableCollection<ResponseFavorites> ListaNicFavoritos
        {
            get { return _ListaNicFavoritos; }
            set { this.SetValue(ref _ListaNicFavoritos, value); }
        }

        private bool _IsRunning;
        public bool IsRunning
        {
            get { return _IsRunning; }
            set { this.SetValue(ref _IsRunning, value); }
        }

        /// <summary>
        /// Turned off while SaveNewFavorite runs.
        /// </summary>
        private bool _BtnAddFavoriteIsEnabled = true;
        public bool BtnAddFavoriteIsEnabled
        {
            get { return _BtnAddFavoriteIsEnabled; }
            set { this.SetValue(ref _BtnAddFavoriteIsEnabled, value); }
        }

        /// <summary>
        /// Turned off while InicializarLista is loading the list.
        /// </summary>
        private bool _BtnTapEditAliasIsEnabled = true;
        public bool BtnTapEditAliasIsEnabled
        {
            get { return _BtnTapEditAliasIsEnabled; }
            set { this.SetValue(ref _BtnTapEditAliasIsEnabled, value); }
        }

        /// <summary>
        /// Turned off while an alias change is being sent.
        /// </summary>
        private bool _BtnAceptarAliasIsEnabled = true;
        public bool BtnAceptarAliasIsEnabled
        {
            get { return _BtnAceptarAliasIsEnabled; }
            set { this.SetValue(ref _BtnAceptarAliasIsEnabled, value); }
        }

        private string _Alias;
        /// <summary>
        /// En mayúsculas y de nueve caracteres a lo más, como en EditFavoritePage: un texto más
        /// largo se rechaza entero y queda el anterior.
        /// </summary>
        public string Alias
        {
            get { return _Alias; }
            set
            {
                // Uppercases the text, so "casa" is stored as "CASA". Null passes through
                // unchanged.
                string valor = value?.ToUpper();
                // A ten-character value such as "ABCDEFGHIJ" is not stored. The change
                // notification still fires, so the bound entry reads back the earlier value.
                if (valor != null && valor.Length > 9)
                {
                    OnPropertyChanged();
                    return;
                }
                this.SetValue(ref _Alias, valor);
            }
        }

        #endregion

        public TusDatosViewModel()
        {
            // Stored before loading starts, so GetInstance finds this object right away.
            instance = this;
            apiService = new ApiService();
            messagingService = new MessagingService();
            InicializarLista();
        }

        #region Comandos

        /// <summary>
        /// Each read of these properties builds a new RelayCommand.
        /// </summary>
        public ICommand TapEditAliasCommand
        {
            get { return new RelayCommand<ResponseFavorites>(TapEditAlias); }
        }

        public ICommand AceptarAliasCommand
        {
            get { return new RelayCommand(AceptarAlias); }
        }

        public ICommand CancelarAliasCommand
        {
            get { return new RelayCommand(CancelarAlias); }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Datos del usuario y sus pólizas favoritas del servicio; también actualiza App.ListaFavoritos.
        /// </summary>
        public async void InicializarLista()
        {
            // Trim removes the joining space when there are no surnames, for example "Ana "
            // becomes "Ana".
            Nombre = (App.Nombre + " " + App.Apellidos).Trim();
            Celular = App.NumeroCelular;
            Email = App.CorreoElectronico;

            IsRunning = true;
            BtnTapEditAliasIsEnabled = false;
            try
            {
                var favoritos = await apiService.GetFavoritos(App.CorreoElectronico, App.IdUsuarioDnn);
                // Two separate collections are built from the same response, so adding to or
                // removing from one does not change the other.
                ListaNicFavoritos = new ObservableCollection<ResponseFavorites>(favoritos);
                App.ListaFavoritos = new ObservableCollection<ResponseFavorites>(favoritos);
            }
            catch (Exception)
            {
                // On failure, the previous list stays on screen.
                await messagingService.ShowMessage("Error", "No fue posible consultar tus pólizas.");
            }
            BtnTapEditAliasIsEnabled = true;
            IsRunning = false;
        }

        public async void ShowPopupAdd()
        {
            await PopupNavigation.Instance.PushAsync(new AddFavoritePage());
        }

        /// <summary>
        /// Agrega la póliza a los favoritos con su alias ("SIN ALIAS" si no tiene). Una referencia
        /// anterior (AS400) se cambia antes por la póliza actual y se avisa con PopUpCambioPolizaPQR.
        /// </summary>
        public async Task SaveNewFavorite(string alias, string nic)
        {
            // Becomes true only once the favorite was added without an error, and only then is the
            // list reloaded.
            bool agregada = false;
            BtnAddFavoriteIsEnabled = false;
            IsRunning = true;
            try
            {
                // If the service reports the number as an AS400 reference, the current policy
                // number takes its place from here on, and the popup tells the user about the
                // change.
                if (await validarPolizaAs400(nic))
                {
                    nic = await getPolizaAquacis(nic);
                    await PopupNavigation.Instance.PushAsync(new PopUpCambioPolizaPQR(nic));
                }

                // Adds the favorite first. The alias is set by a second call, EditFavoriteNic,
                // once the add returns without an error.
                var response = await apiService.AddFavoriteNic(new FavoriteRequest
                {
                    CorreoElectronico = App.CorreoElectronico,
                    Nic = nic,
                    SuscribePoliza = false,
                    IdUsuarioDnn = App.IdUsuarioDnn
                });

                if (response.Error)
                {
                    await messagingService.ShowMessage("Error", response.ErrorMsg);
                }
                else
                {
                    await apiService.EditFavoriteNic(new EditAliasRequest
                    {
                        poliza = nic,
                        email = App.CorreoElectronico,
                        alias = string.IsNullOrWhiteSpace(alias) ? "SIN ALIAS" : alias
                    });
                    DependencyService.Get<IMessage>().ShortAlert("Se ha agregado la póliza " + nic + ".");
                    agregada = true;
                }
            }
            catch (Exception)
            {
                // Covers an exception from any step, including the AS400 lookup.
                await messagingService.ShowMessage("Error", "No fue posible agregar la póliza.");
            }
            IsRunning = false;
            BtnAddFavoriteIsEnabled = true;
            if (agregada)
            {
                // InicializarLista is async void and is not awaited, so the Task returned here
                // completes before the reload finishes.
                InicializarLista();
            }
        }

        /// <summary>
        /// Borra de los favoritos las pólizas marcadas en la lista, tras confirmar.
        /// </summary>
        public async Task DeleteFavorite()
        {
            // A null list counts as having no marked policies.
            var seleccionados = (ListaNicFavoritos ?? new ObservableCollection<ResponseFavorites>()).Where(f => f.Seleccionado).ToList();
            if (seleccionados.Count == 0)
            {
                await messagingService.ShowMessage("Error", "Seleccione al menos una póliza para eliminar.");
                return;
            }
            // Continues only if the user picks "Aceptar".
            if (!await messagingService.ShowAllMessage("Eliminar", "¿Desea eliminar las pólizas seleccionadas?", "Aceptar", "Cancelar"))
            {
                return;
            }

            IsRunning = true;
            try
            {
                // Sends one request per marked policy, one at a time. An error response shows its
                // message and the loop moves on to the next policy.
                foreach (var favorito in seleccionados)
                {
                    var response = await apiService.EliminarFavorito(new FavoriteRequest
                    {
                        CorreoElectronico = App.CorreoElectronico,
                        Nic = favorito.Nic,
                        IdUsuarioDnn = App.IdUsuarioDnn
                    });
                    if (response.Error)
                    {
                        await messagingService.ShowMessage("Error", response.ErrorMsg);
                    }
                }
                // Shown after the loop whenever no exception was thrown.
                DependencyService.Get<IMessage>().ShortAlert("Se han eliminado las pólizas seleccionadas.");
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("Error", "No fue posible eliminar las pólizas.");
            }
            // The list is reloaded after any attempt, and that reload is what turns IsRunning off
            // again, because this method never sets it to false itself.
            InicializarLista();
        }

        /// <summary>
        /// Keeps the favorite so that AceptarAlias knows which policy to update. An existing alias
        /// longer than nine characters is rejected by the Alias setter, which leaves the previous
        /// value in place.
        /// </summary>
        private async void TapEditAlias(ResponseFavorites favorito)
        {
            favoritoEditar = favorito;
            Alias = favorito.Alias;
            BtnAceptarAliasIsEnabled = true;
            // The popup binds to this same instance, so it shows Alias and uses these commands.
            await PopupNavigation.Instance.PushAsync(new EditFavorite2Page(this));
        }

        private async void AceptarAlias()
        {
            if (string.IsNullOrWhiteSpace(Alias))
            {
                await messagingService.ShowMessage("Error", "El Alias no puede estar vacío");
                return;
            }

            BtnAceptarAliasIsEnabled = false;
            try
            {
                var response = await apiService.EditFavoriteNic(new EditAliasRequest
                {
                    poliza = favoritoEditar.Nic,
                    email = App.CorreoElectronico,
                    alias = Alias
                });
                // When Enviado is false, the service's description is shown, the button is turned
                // back on and the popup stays open so the user can retry.
                if (!response.Enviado)
                {
                    await messagingService.ShowMessage("Error", response.Descripcion);
                    BtnAceptarAliasIsEnabled = true;
                    return;
                }
                DependencyService.Get<IMessage>().ShortAlert("Se ha actualizado el alias correctamente.");
                // Closes the popup before reloading, so the list shows the new alias.
                await PopupNavigation.Instance.PopAsync(true);
                InicializarLista();
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("Error", "No fue posible actualizar el alias.");
            }
            // Turns the button back on after success or after an exception.
            BtnAceptarAliasIsEnabled = true;
        }

        private async void CancelarAlias()
        {
            // Closes the popup without changing anything. favoritoEditar and Alias keep their
            // values until the next TapEditAlias.
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Used by SaveNewFavorite to decide whether the number must be replaced.
        /// </summary>
        public async Task<bool> validarPolizaAs400(string poliza)
        {
            return await apiService.ValidarPolizaAs400(poliza);
        }

        public async Task<string> getPolizaAquacis(string poliza)
        {
            // Gives the current policy number that replaces an AS400 reference.
            return await apiService.GetPolizaAquacis(poliza);
        }

        #endregion
    }
}
