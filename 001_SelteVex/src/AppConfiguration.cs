/*
 * Holds the base addresses, route fragments, storage names and lookup keys that the rest of the
 * app joins into request URLs and service calls. Every value is a public static string field, not
 * a constant. Any code can therefore reassign one at run time, and each later reader in the
 * process sees the new value. Addresses end with a slash, but route fragments vary: some start
 * with one, some end with one, some have neither. The joining code must match each pair.
 */
using System.Collections.Generic;

namespace SelteVex
{
    /// <summary>
    /// As a static class it has no instances. Its fields are set once when the type is first
    /// touched and are then shared by every thread without any locking.
    /// </summary>
    public static class AppConfiguration
    {
        /// <summary>
        /// Holds the same address as ApiHostMitevik. Editing one does not update the other.
        /// </summary>
        public static string ApiHost = "https://www.water-utility.example/gatewaymitevik/";
        /// <summary>
        /// This address ends with a path segment after the host, so fragments joined to it resolve
        /// under that gateway path. ApiHostMitevikAQ and ApiHostMitevikFileUplaod point at the site
        /// root instead.
        /// </summary>
        public static string ApiHostMitevik = "https://www.water-utility.example/gatewaymitevik/";
        public static string ApiHostMitevikAQ = "https://www.water-utility.example/";
        public static string ApiHostMitevikFileUplaod = "https://www.water-utility.example/";
        public static string ApiHostPayRunWay = "https://payments-portal.example/";
        public static string AppName = "api";

        public static string UrlContainerPuntosPagoAtencion = "https://examplestorage.blob.core.windows.net/centroatencion/";
        /// <summary>
        /// Uses the Azure Storage connection-string format of semicolon-separated key=value pairs,
        /// which a storage client parses to find the account and its key.
        /// </summary>
        public static string AZURE_STORAGE_CONNECTIONSTRING = "DefaultEndpointsProtocol=https;AccountName=<account-name>;AccountKey=<account-key>";

        //Migración de las opciones de la pagina de Mitevik a la APP
        public static string URL_APORTE = "https://www.banco.colpatria.com.co/PagosElectronicos/Referencias.aspx?IdConvenio=9934";
        public static string urlFacebook = "https://www.facebook.com/Mitevik";
        public static string urlTwitter = "https://twitter.com/Mitevik";
        public static string urlInstagram = "https://www.instagram.com/waterutility/";
        /// <summary>
        /// Carries its own port and query string, so it is opened as written and not joined with a
        /// route fragment.
        /// </summary>
        public static string urlVideoAtencion = "https://videoatencion.example:7002/VideoAtencion.html?Conf=Selector1";
        public static string urlAgendaTuCita = "https://citas.example:7025/";
        /// <summary>
        /// The tel: scheme makes the platform open the phone dialer instead of a browser.
        /// </summary>
        public static string urlLineaAtencion = "tel:6050000000";

        //VariablesGlobales
        public static string  AppSecretConf  = "<app-secret>";
        /// <summary>
        /// The PARAM_ fields hold key names such as PQR_URL, not URLs or version numbers. Code that
        /// needs the actual value must look it up by this key.
        /// </summary>
        public static string PARAM_RadicaciónDePQR = "PQR_URL";
        public static string PARAM_ConsultaDeRadicaciónDePQR = "CONSULTAPQR_URL";
        /// <summary>
        /// The Android and iOS keys differ in shape, since only the Android one contains NUMBER.
        /// Neither can be built from the other by swapping the platform prefix.
        /// </summary>
        public static string PARAM_AndroidAppNumberVersion = "ANDROID_APP_NUMBER_VERSION";
        public static string PARAM_iOSAppNumberVersion = "IOS_APP_VERSION";

        //AquaApp

        public static string AppNameJalvetec = "Gateway.Seguridad.AdministracionPolizas/API/";
        /// <summary>
        /// Has no trailing slash, unlike the Mitevik variant on the next line. Joining it with a
        /// fragment that lacks a leading slash needs a slash inserted between them.
        /// </summary>
        public static string AppNameJalvetecMantenimiento = "DesktopModules/Gateway.Maestro.MantProgramado/API";
        public static string AppNameJalvetecMantenimientoMitevik = "DesktopModules/Gateway.Maestro.MantProgramadosMitevik/API/";
        public static string AppNameJalvetecOficinaVirtualMaestroTipoReclamo = "DesktopModules/GatewayOficinaVirtual.Maestro.TipoReclamo/API";
        /// <summary>
        /// This differs from AppNameJalvetecGatewayCommons only by the trailing slash, so each must
        /// be joined with a path shaped to match it. Changing either one changes every URL built
        /// from it.
        /// </summary>
        public static string AppNameJalvetecOficinaVirtualCommons = "DesktopModules/Gateway.Commons/API";
        public static string AppNameJalvetecMaestroPQR = "DesktopModules/GatewayOficinaVirtual.Maestro.PQROV/API";
        public static string AppNameJalvetecGatewayCommons = "DesktopModules/Gateway.Commons/API/";
        public static string AppNameJalvetecGatewayAppMobileExterno = "DesktopModules/Gateway.AppMobileExterno/API/";
        public static string AppNameJalvetecOficinaVirtualPago = "DesktopModules/Gateway.Pago.ConfirmacionPago/API";

        /// <summary>
        /// Starts with "API/" rather than "DesktopModules/", so it resolves under a different route
        /// prefix on whichever host it is joined to.
        /// </summary>
        public static string AppNameMitevikRadicacionPQR = "API/GatewayMitevik.Formularios/RadicacionPQR";

        public static string AppNameMitevikReporteDanos = "DesktopModules/GatewayMitevik.FormularioReporteDanos/API/";
        public static string AppNameMitevikGetReporteDanos= "DesktopModules/GatewayMitevik.ListadoReporteDano/API/";

        /// <summary>
        /// Azure blob container names allow only lowercase letters, digits and hyphens, so a new
        /// value must keep that form. Damage-report and fraud-report attachments use separate
        /// containers.
        /// </summary>
        public static string AZURE_STORAGE_BLOB_CONTAINER = "reporte-danos-adjuntos";
        public static string AZURE_STORAGE_BLOB_CONTAINER_DENUNCIAS = "denuncia-fraudes-adjuntos";

        //Consulta PQR
        public static string AppNameCONSULTA_PQR = "API/GatewayMitevik.RadicacionPQR_Consulta";

        //Comunes
        public static string AppNameGatewayCommons = "API/Gateway.Commons/";

        //Denuncia Fraudes
        public static string AppNameDenunciaFraudes = "API/GatewayMitevik.FormularioDenunciaFraudes";

        //Informacion del Cliente
        public static string INFORMACION_USUARIO = "/InformacionUsuario/TuInformacion/TuInformacion";
        public static string IDUSUARIO_DNN = "/InformacionUsuario/UsuarioDnn";

        //puntos de pagos
        public static string PUNTOS_PAGOS_ATENCION = "PuntoPago/Get";

        //Reporte de daños
        public static string DIRECCIONES_REPORTE = "Mantenimiento/GetDireccion";
        public static string VALIDAR_NIC = "Mantenimiento/ValidarNic";
        public static string MANTENIMIENTOS = "IxmeliaMantenimiento/GetMantenimientosMitevik";
        public static string ACTUALIZAR_ALIAS = "DatosEnergy/UpdateAlias";
        public static string CIRCUITO_Y_ALIAS = "DatosEnergy/Get";
        /// <summary>
        /// REPORTE_DANO and GET_REPORTE_DANO differ in the controller segment (ReporteDanos vs
        /// ReporteDano) as well as the action, so neither can be built from the other.
        /// </summary>
        public static string REPORTE_DANO = "ReporteDanos/PostApp";
        public static string GET_REPORTE_DANO = "ReporteDano/Get";
        public static string MIS_REPORTES = "Mantenimiento/GetListarReportes";
        public static string CONSEJOS = "IxmeliaMantenimiento/GetConsejosApp";

        //Registro del Cliente
        public static string TIPOS_IDENTIFICACION = "IdentificationType/Get";
        public static string REGISTRAR_USUARIO = "Registro/Save";
        public static string ENVIO_SMS = "Registro/EnvioSMS";
        public static string VALIDAR_USUARIO_WEBPAGO = "Registro/ValidarUsuarioWebPago";
        public static string AGREGAR_FAVORITO = "NicFavorito/Suscribir";
        /// <summary>
        /// A single hyphenated page segment, not the Controller/Action shape of its neighbours.
        /// </summary>
        public static string REGISTRO_USUARIO_URL = "Registro-Usuario";
        public static string USUARIO_SUSCRIPCIONES = "NicFavorito/GetSuscripciones";
        public static string ELIMINAR_FAVORITO = "NicFavorito/Eliminar";
        //Pólizas con referencia anterior (AS400) y su número actual
        public static string VALIDAR_POLIZA_AS400 = "Poliza/ValidarReferenciaAnterior";
        public static string POLIZA_AQUACIS = "Poliza/GetPolizaActual";

        //TipoReclamos
        public static string TIPO_RECLAMO = "TipoReclamo/List";

        //Upload File
        public static string FILE_UPLOAD = "Facture/Upload.ashx";

        //PetitoneRequest
        public static string PETICION_POST = "Post";

        //Pagar en linea
        public static string DATOS_INICIALES_PSE = "api/PSE/ObtenerDatosIniciales";
        public static string TIPOS_DOCUMENTO_PSE = "api/PSE/ObtenerTiposDocumento";
        public static string LISTADO_DOCUMENTOS = "DocumentoCuenta/GetFacturas";
        public static string LISTADO_DOCUMENTOS_MORA = "DocumentoCuenta/Get";
        /// <summary>
        /// From here through PAGO the fragments begin with a slash, so they pair with a base that
        /// has no trailing slash. For example, AppNameJalvetecOficinaVirtualCommons +
        /// AGRUPAR_DOCUMENTOS gives
        /// "DesktopModules/Gateway.Commons/API/DocumentoCuenta/AgruparCuenta".
        /// </summary>
        public static string AGRUPAR_DOCUMENTOS = "/DocumentoCuenta/AgruparCuenta";
        public static string DESAGRUPAR_DOCUMENTOS = "/DocumentoCuenta/EliminarCuentaAgrupada";
        public static string ESTADO_PAGO = "/EstadoPago/Get";
        public static string PAGO = "/Pago/DocSinLogeado";
        public static string CONTRATO_JALVETEC = "<contract-id>";

        //Realizar Pago
        public static string CHECKOUT_PAGO = "api/CheckOut/StartCheckOut";
        /// <summary>
        /// Like CHECKOUT_PAGO, this fragment uses a lowercase "api/" prefix, unlike the "API/" used
        /// elsewhere. Servers can match paths case-sensitively, so the casing is kept exactly as
        /// written.
        /// </summary>
        public static string PSE_INICIARPAGO = "api/PSE/IniciarPago";

        //Confirmar Pago
        public static string CONFIRMAR_PAGO = "ConfirmacionPago/ObtenerInformacionPago";

        //Descargar PDF Facturas
        public static string PDF_GET = "/Pdf/Get";
        public static string PDF_GETAGRUPADA = "/Pdf/GetCuentaAgrupada";

        //Descargar PDF Recibido de pago/Comprobante
        public static string PDF_GETVOLANTEPAGO = "/Pdf/GetVolantePagoCBView";

        //Descargar PDF Comprobante
        public static string PDF_GETRECIBOCAJA = "/Pdf/GetReciboCaja";


        //Constante de nueva consulta pagos.

        public static string PASS_POL = "<password>";
        public static string GET_BANCOS = "/Pagos/GetBancos";
        public static string GET_ESTADOS_TRANSACCIONES = "/Pagos/GetEstadosTransacciones";
        public static string GETPAGOS = "/Pagos/Get";

        
        //Noticias
        public static string GETNOTICIAS = "Mobile/GetNoticias";
        public static string DELETE_NOTICIAS = "Mobile/NoticiasDelete";

        
        // PQR
        public static string GETTIPOSOLICITUDESPQR = "/GetTiposSolicitudesPQR";
        /// <summary>
        /// These PQR fragments hold one segment after the leading slash and no controller name. The
        /// base they are appended to must therefore already end at the controller.
        /// </summary>
        public static string GETCONCEPTOSOLICITUD = "/GetConceptosPQR";
        public static string GETTIPOSDEIDENTIFICACION = "/GetTiposIdentificacion";
        public static string CON_RAD_GETRAD = "ConsultaRadicadoPQR/getRadicadoPQR";

        /// <summary>
        /// Begins with a slash and includes a controller name. Unlike the PQR fragments above, it
        /// carries the full route below the API base.
        /// </summary>
        public static string GET_CONTRATISTA = "/IxmeliaMantenimiento/GetContratista";


        public static string SEND_EMAIL_COD_VERIFICACION = "Registro/codigoVerificacionEmailApp";

        /// <summary>
        /// PAISES and CIUDADES share the Localization controller and differ only in the action
        /// segment.
        /// </summary>
        public static string PAISES = "Localization/GetPais";
        public static string CIUDADES = "Localization/GetCiudad";

        //CONFIRMAR EL PAGO Y PASARLO EN ESTADO 6
        public static string MARCAR_TRANSACCION_APP = "Pagos/TransaccionAppMarcar";



        //Punto de atencion
        public static string PUNTOS_PAGOS_ATENCION_DETAIL = "PuntoPago/GetDetail";


        //PARAMETROS
        public static string API_PARAMETROS = "API/Gateway.Commons/Parametro/Get?";

        //Denuncia Fraudes
        public static string DENUNCIA_FRAUDE = "/DenunciaFraudes/PostApp";
    }

    /// <summary>
    /// Declares only an empty parameterless constructor and no fields, so its instances carry no
    /// state.
    /// </summary>
    internal class Esquema
    {
        public Esquema()
        {
        }




    }
}
