/*
 * Collects the data for a PQR filing, checks it and sends it. The constructor starts loading the
 * identification types, request types and countries. Callers then report the user's choices
 * through GetConceptos, GetCiudades, SetConceptoAEnviar, SetRegistradoPor and
 * SetTipoIdentificacion. Those calls fill private state that is read only when the request is
 * built. The send command first checks connectivity, then validates fields in form order and
 * builds a RadicacionPQR. It posts it with ApiService.RadicarPQR, shows the returned filing number
 * and pops the page. Choosing a new request type clears the chosen cause, so a cause must be
 * picked again before validation passes.
 */
using SelteVex.Clases;
using SelteVex.Model;
using SelteVex.Services;
using SelteVex.View;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SelteVex.ViewModel
{
    /// <summary>
    /// Formulario de radicación de PQR: carga los catálogos, arma la RadicacionPQR con lo digitado
    /// y la envía con su adjunto.
    /// </summary>
    public class FormularioPQRViewModel : INotifyPropertyChanged
    {
        #region Atributos

        /// <summary>
        /// Both services are created in the constructor before catalog loading starts, so every
        /// method here can use them.
        /// </summary>
        private ApiService apiService;
        private MessagingService messagingService;
        /// <summary>
        /// Set only by GetConceptos, as the decimal text of the chosen id. It stays null until a
        /// request type is chosen, and CampoFaltante reports that case.
        /// </summary>
        private string idTipoSolicitud;
        /// <summary>
        /// Sent as cd_Registrado. CampoFaltante does not check it, so it can go out as null.
        /// </summary>
        private string registradoPor;
        /// <summary>
        /// Kept apart from SelectedTipoDeIdentificacion. Only this field, set through
        /// SetTipoIdentificacion, is validated and copied into the request.
        /// </summary>
        private TipoIdentificacion tipoIdentificacion;

        /// <summary>
        /// El único adjunto; sin DataArray no se envía.
        /// </summary>
        public FileToApi filedata;
        /// <summary>
        /// 0 means no city id is known. GetCiudades resets it to 0, and EnviarDatos sends null
        /// instead of 0.
        /// </summary>
        public int idCiudad;
        /// <summary>
        /// Set by SetConceptoAEnviar and cleared by GetConceptos. It must be non-null for the form
        /// to be sent.
        /// </summary>
        public string Id_Concepto;
        public bool ComentEditorPopup = true;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns and raises PropertyChanged on every call without comparing old and new values,
        /// so bindings are notified even when the same value is set again. CallerMemberName fills
        /// in the property name, so the setters pass none.
        /// </summary>
        private void Set<T>(ref T campo, T valor, [CallerMemberName] string nombre = null)
        {
            campo = valor;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nombre));
        }

        #region Propiedades

        string correoElectronico;
        public string CorreoElectronico { get { return correoElectronico; } set { Set(ref correoElectronico, value); } }

        bool autorizacionNotificacionCorreo;
        public bool AutorizacionNotificacionCorreo { get { return autorizacionNotificacionCorreo; } set { Set(ref autorizacionNotificacionCorreo, value); } }

        /// <summary>
        /// CargarCatalogos replaces the whole collection rather than adding to it, so the setter's
        /// notification is what refreshes bindings.
        /// </summary>
        ObservableCollection<TipoIdentificacion> tipoDeIdentificacion = new ObservableCollection<TipoIdentificacion>();
        public ObservableCollection<TipoIdentificacion> TipoDeIdentificacion { get { return tipoDeIdentificacion; } set { Set(ref tipoDeIdentificacion, value); } }

        TipoIdentificacion selectedTipoDeIdentificacion;
        public TipoIdentificacion SelectedTipoDeIdentificacion { get { return selectedTipoDeIdentificacion; } set { Set(ref selectedTipoDeIdentificacion, value); } }

        string numerodeIdentificacion;
        public string NumerodeIdentificacion { get { return numerodeIdentificacion; } set { Set(ref numerodeIdentificacion, value); } }

        string nombres;
        public string Nombres { get { return nombres; } set { Set(ref nombres, value); } }

        string apellidos;
        public string Apellidos { get { return apellidos; } set { Set(ref apellidos, value); } }

        string pais;
        public string Pais { get { return pais; } set { Set(ref pais, value); } }

        /// <summary>
        /// EnviarDatos searches this list by name to find id_Pais for the typed Pais.
        /// </summary>
        List<Pais> paises = new List<Pais>();
        public List<Pais> Paises { get { return paises; } set { Set(ref paises, value); } }

        bool listaVisible;
        public bool ListaVisible { get { return listaVisible; } set { Set(ref listaVisible, value); } }

        string ciudad;
        public string Ciudad { get { return ciudad; } set { Set(ref ciudad, value); } }

        /// <summary>
        /// Set to false only while GetCiudades waits for the service.
        /// </summary>
        bool ciudadesHabilitadas = true;
        public bool CiudadesHabilitadas { get { return ciudadesHabilitadas; } set { Set(ref ciudadesHabilitadas, value); } }

        bool loadingCiudades;
        public bool LoadingCiudades { get { return loadingCiudades; } set { Set(ref loadingCiudades, value); } }

        /// <summary>
        /// Becomes an empty list when the city lookup fails.
        /// </summary>
        List<Ciudad> ciudades = new List<Ciudad>();
        public List<Ciudad> Ciudades { get { return ciudades; } set { Set(ref ciudades, value); } }

        bool listaVisibleCiudad;
        public bool ListaVisibleCiudad { get { return listaVisibleCiudad; } set { Set(ref listaVisibleCiudad, value); } }

        string direccion;
        public string Direccion { get { return direccion; } set { Set(ref direccion, value); } }

        string barrio;
        public string Barrio { get { return barrio; } set { Set(ref barrio, value); } }

        string telefono;
        public string Telefono { get { return telefono; } set { Set(ref telefono, value); } }

        string celular;
        public string Celular { get { return celular; } set { Set(ref celular, value); } }

        /// <summary>
        /// Optional. CampoFaltante does not check it, and it is sent as typed.
        /// </summary>
        string poliza;
        public string Poliza { get { return poliza; } set { Set(ref poliza, value); } }

        string polizaAs400;
        public string PolizaAs400 { get { return polizaAs400; } set { Set(ref polizaAs400, value); } }

        List<TipoSolicitud> tipoSolicitud = new List<TipoSolicitud>();
        public List<TipoSolicitud> TipoSolicitud { get { return tipoSolicitud; } set { Set(ref tipoSolicitud, value); } }

        bool conceptoLoaded;
        public bool ConceptoLoaded { get { return conceptoLoaded; } set { Set(ref conceptoLoaded, value); } }

        List<TipoConcepto> tipoConceptos = new List<TipoConcepto>();
        public List<TipoConcepto> TipoConceptos { get { return tipoConceptos; } set { Set(ref tipoConceptos, value); } }

        /// <summary>
        /// True only while GetConceptos waits for the causes.
        /// </summary>
        bool isVisIndTipoSolicitud;
        public bool IsVisIndTipoSolicitud { get { return isVisIndTipoSolicitud; } set { Set(ref isVisIndTipoSolicitud, value); } }

        /// <summary>
        /// Código de la causal a enviar: el del catálogo, o el texto digitado cuando la causal es "Otro".
        /// </summary>
        string cd_Concepto;
        public string Cd_Concepto { get { return cd_Concepto; } set { Set(ref cd_Concepto, value); } }

        public List<string> TipoUsuarioRegistraPQR { get; } = new List<string> { "Propietario", "Suscriptor", "Usuario", "Apoderado" };

        string comentarios;
        public string Comentarios { get { return comentarios; } set { Set(ref comentarios, value); } }

        /// <summary>
        /// True while the catalogs load and while the filing request is in flight.
        /// </summary>
        bool isRunning;
        public bool IsRunning { get { return isRunning; } set { Set(ref isRunning, value); } }

        public ICommand EnviarDatosCommand
        {
            // Each read creates a new RelayCommand wrapping EnviarDatos.
            get { return new RelayCommand(EnviarDatos); }
        }

        #endregion

        /// <summary>
        /// CargarCatalogos is async void and is not awaited. The instance is returned with empty
        /// catalogs that fill in as each call finishes.
        /// </summary>
        public FormularioPQRViewModel()
        {
            apiService = new ApiService();
            messagingService = new MessagingService();
            CargarCatalogos();
        }

        /// <summary>
        /// The three catalogs load one after another. The first failure skips the rest and shows
        /// one message, and lists already loaded stay. IsRunning is cleared after the catch, so it
        /// is cleared on both paths.
        /// </summary>
        private async void CargarCatalogos()
        {
            IsRunning = true;
            try
            {
                TipoDeIdentificacion = new ObservableCollection<TipoIdentificacion>(await apiService.GetTiposIdentificacionPQR());
                TipoSolicitud = await apiService.GetTiposSolicitudPQR();
                Paises = await apiService.GetPaises();
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("PQR", "No fue posible cargar la información del formulario.");
            }
            IsRunning = false;
        }

        /// <summary>
        /// Carga las causales del tipo de solicitud elegido; la causal anterior deja de valer.
        /// </summary>
        public async void GetConceptos(int idTipo)
        {
            // Stored as text because RadicacionPQR takes id_TipoSolicitudPQR as a string.
            idTipoSolicitud = idTipo.ToString();
            // Cleared first so a cause from the previous request type cannot be sent.
            // SetConceptoAEnviar must run again.
            Id_Concepto = null;
            IsVisIndTipoSolicitud = true;
            try
            {
                // If this call fails, TipoConceptos keeps the previous list and ConceptoLoaded
                // keeps its old value. Id_Concepto is already null, though, so validation still
                // blocks sending.
                TipoConceptos = await apiService.GetConceptosPQR(idTipo);
                ConceptoLoaded = true;
            }
            catch (Exception)
            {
                await messagingService.ShowMessage("PQR", "No fue posible cargar las causales.");
            }
            IsVisIndTipoSolicitud = false;
        }

        public async void GetCiudades(int id_Pais)
        {
            // The city picker is disabled while loading. idCiudad is reset so a city id from the
            // previous country is not sent.
            CiudadesHabilitadas = false;
            LoadingCiudades = true;
            idCiudad = 0;
            try
            {
                Ciudades = await apiService.GetCiudades(id_Pais);
            }
            catch (Exception)
            {
                // Errors give an empty list with no message, so typing the city name remains the
                // only option.
                Ciudades = new List<Ciudad>();
            }
            LoadingCiudades = false;
            CiudadesHabilitadas = true;
        }

        public void SetConceptoAEnviar(TipoConcepto tipoConcepto)
        {
            // Throws NullReferenceException if tipoConcepto is null.
            Id_Concepto = tipoConcepto.id_ConceptoPQR;
            Cd_Concepto = tipoConcepto.cd_ConceptoPQR;
        }

        public void SetRegistradoPor(string registrado)
        {
            registradoPor = registrado;
        }

        public void SetTipoIdentificacion(TipoIdentificacion tipo)
        {
            tipoIdentificacion = tipo;
        }

        #region Póliza con referencia anterior

        public async Task<bool> validarPolizaAs400(string poliza)
        {
            // Blank or whitespace input returns false without calling the service.
            return !string.IsNullOrWhiteSpace(poliza) && await apiService.ValidarPolizaAs400(poliza);
        }

        public async Task<string> getPolizaAquacis(string poliza)
        {
            return await apiService.GetPolizaAquacis(poliza);
        }

        public async void ShowPopupCambioPolizaPQR(string poliza)
        {
            // Pushes the popup onto the Rg.Plugins.Popup stack. The method is async void, so
            // callers cannot await the push.
            await PopupNavigation.Instance.PushAsync(new PopUpCambioPolizaPQR(poliza));
        }

        #endregion

        /// <summary>
        /// Primer campo requerido que falta, en el orden del formulario; null si está completo.
        /// </summary>
        private string CampoFaltante()
        {
            if (string.IsNullOrWhiteSpace(CorreoElectronico) || !Regex.IsMatch(CorreoElectronico.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return "Debe ingresar un correo electrónico válido.";
            // Checks tipoIdentificacion, not the bound SelectedTipoDeIdentificacion.
            if (tipoIdentificacion == null)
                return "Debe seleccionar el tipo de identificación.";
            if (string.IsNullOrWhiteSpace(NumerodeIdentificacion))
                return "Debe ingresar el número de identificación.";
            if (string.IsNullOrWhiteSpace(Nombres))
                return "Debe ingresar sus nombres.";
            if (string.IsNullOrWhiteSpace(Apellidos))
                return "Debe ingresar sus apellidos.";
            // Pais and Ciudad only need text here. Matching catalog ids are not required.
            if (string.IsNullOrWhiteSpace(Pais))
                return "Debe ingresar el país.";
            if (string.IsNullOrWhiteSpace(Ciudad))
                return "Debe ingresar la ciudad.";
            if (string.IsNullOrWhiteSpace(Direccion))
                return "Debe ingresar la dirección.";
            if (string.IsNullOrWhiteSpace(Telefono))
                return "Debe ingresar el teléfono.";
            if (string.IsNullOrWhiteSpace(Celular))
                return "Debe ingresar el celular.";
            if (idTipoSolicitud == null)
                return "Debe seleccionar el tipo de trámite.";
            // The code must also have text, which matters when the cause is "Otro" and its code is
            // typed.
            if (Id_Concepto == null || string.IsNullOrWhiteSpace(Cd_Concepto))
                return "Debe seleccionar o digitar la causal.";
            // Barrio, Poliza and registradoPor are not checked.
            if (string.IsNullOrWhiteSpace(Comentarios))
                return "Debe ingresar la descripción de la PQR.";
            return null;
        }

        private async void EnviarDatos()
        {
            // Connectivity is checked before validation, so no field message appears while
            // offline.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await messagingService.ShowMessage("Conectividad", "Verifique su conexión a internet.");
                return;
            }
            string faltante = CampoFaltante();
            if (faltante != null)
            {
                await messagingService.ShowMessage("PQR", faltante);
                return;
            }

            // Validation has passed, so CorreoElectronico and tipoIdentificacion are non-null
            // here. id_Pais is the first catalog country whose name, with trailing spaces removed,
            // equals Pais exactly, or null if none matches. For example, catalog "Colombia  "
            // matches "Colombia" but not "colombia". The attachment is sent only when filedata has
            // a DataArray.
            var radicacion = new RadicacionPQR
            {
                cd_Email = CorreoElectronico.Trim(),
                ind_Autorizo = AutorizacionNotificacionCorreo,
                id_TipoIdentificacion = tipoIdentificacion.id_TipoIdentificacion.ToString(),
                cd_TipoIdentificacion = tipoIdentificacion.cd_TipoIdentificacion,
                cd_Identificacion = NumerodeIdentificacion,
                cd_Nombres = Nombres,
                cd_Apellidos = Apellidos,
                nm_Pais = Pais,
                id_Pais = Paises.FirstOrDefault(p => p.nm_Pais.TrimEnd() == Pais)?.id_Pais,
                nm_Ciudad = Ciudad,
                id_Ciudad = idCiudad == 0 ? (int?)null : idCiudad,
                cd_Direccion = Direccion,
                nm_Barrio = Barrio,
                cd_Telefono = Telefono,
                cd_Celular = Celular,
                cd_Poliza = Poliza,
                id_TipoSolicitudPQR = idTipoSolicitud,
                id_ConceptoPQR = Id_Concepto,
                cd_ConceptoPQR = Cd_Concepto,
                cd_Registrado = registradoPor,
                ds_Comentarios = Comentarios,
                Adjunto = filedata?.DataArray != null ? filedata : null,
                ind_App = true
            };

            // Set only after the request is built, so validation failures never show the busy
            // indicator.
            IsRunning = true;
            Radicado radicado;
            try
            {
                radicado = await apiService.RadicarPQR(radicacion);
            }
            catch (Exception)
            {
                // Cleared before the alert so the indicator is gone while the message shows.
                IsRunning = false;
                await messagingService.ShowMessage("PQR", "No fue posible radicar su PQR, intente más tarde.");
                return;
            }
            IsRunning = false;
            // Uses the codigo returned by RadicarPQR, then leaves the form through App.Navigator.
            await messagingService.ShowMessage("PQR radicada", "Su PQR quedó radicada con el número " + radicado.codigo + ".");
            await App.Navigator.PopAsync();
        }
    }
}
