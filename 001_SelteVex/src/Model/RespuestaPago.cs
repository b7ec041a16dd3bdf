/*
 * Models a payment result as nested objects: RespuestaPago ties client data, payment data and a
 * Transaccion together with status strings and two URLs. InformacionDelPago and Transaccion carry
 * overlapping facts under different names, such as bank process and request dates, entity code,
 * ticket, cycle and value. Several members are typed object, so they take any value and callers
 * must check its type before use.
 */
using System;

namespace SelteVex.Model
{
    public class RespuestaPago
    {
        public InformacionCliente InformacionCliente { get; set; }
        public InformacionDelPago InformacionDelPago { get; set; }
        public Transaccion Transaccion { get; set; }
        /// <summary>
        /// A string, unlike the DateTime request dates kept elsewhere, so its format is set by
        /// whoever fills it.
        /// </summary>
        public string SoliciteDateFormato { get; set; }
        /// <summary>
        /// Both statuses are plain strings; nothing here parses or checks them.
        /// </summary>
        public string PaymentStatus { get; set; }
        public string PaymentStatusEnum { get; set; }
        public string UrlConfirmarComercio { get; set; }
        public string UrlHistorialPagos { get; set; }
        public object cd_Fuente { get; set; }
    }

    /// <summary>
    /// Pairs an identification type code with its number, both as strings so leading zeros stay.
    /// </summary>
    public class Identification
    {
        public string TypeCode { get; set; }
        public string Number { get; set; }
    }

    public class InformacionDelPago
    {
        public DateTime BankProcessDate { get; set; }
        public object EntityCode { get; set; }
        public DateTime SoliciteDate { get; set; }
        public string TicketId { get; set; }
        public string TransactionCycle { get; set; }
        /// <summary>
        /// State is an int here, while Transaccion keeps both an int id_EstadoPago and a text
        /// nm_estado.
        /// </summary>
        public int TransactionState { get; set; }
        public double TransactionValue { get; set; }
        public object TrazabilityCode { get; set; }
        public double IvaValue { get; set; }
    }

    public class Transaccion
    {
        public string cd_CodigoBancoRecaudadora { get; set; }
        public string nm_Contrato { get; set; }
        public string cd_Empresa_NumeroIdentificacion { get; set; }
        public string nm_Nombre_UsuarioExterno { get; set; }
        /// <summary>
        /// The client info and payment concepts are kept as raw text; this class does not parse
        /// them.
        /// </summary>
        public string xml_InfoCliente { get; set; }
        public string xml_ConceptosPago { get; set; }
        public DateTime dt_Creado { get; set; }
        public string cd_IP { get; set; }
        public string cd_unico_seguimiento { get; set; }
        public string cd_Gateway { get; set; }
        /// <summary>
        /// A string flag, not a bool, so callers compare its text.
        /// </summary>
        public string ind_Finalizado { get; set; }
        public string nm_NombreBanco { get; set; }
        public string nm_estado { get; set; }
        public string cd_RefPago { get; set; }
        public string ds_ConceptoGeneral { get; set; }
        public double num_ValorNeto { get; set; }
        public double num_IvaTotal { get; set; }
        public double num_TotalPagar { get; set; }
        public int id_Transaccion { get; set; }
        public int id_EstadoPago { get; set; }
        public string cd_Trazabilidad { get; set; }
        public string uid_Token { get; set; }
        /// <summary>
        /// Text form of the total, kept beside the numeric num_TotalPagar.
        /// </summary>
        public string num_TotalPagarFormato { get; set; }
        public string url_Logo { get; set; }
        public DateTime dt_bankProcess { get; set; }
        public DateTime dt_solicite { get; set; }
        public object EntityCode { get; set; }
        public string ds_transactionCycle { get; set; }
        public double amt_transactionValue_Value { get; set; }
        public double amt_vatValue_Value { get; set; }
        public string cd_Ticket { get; set; }
        public object cd_Tarjeta { get; set; }
        public DateTime dt_NotificadoComercio { get; set; }
        public DateTime dt_NotificadoPOL { get; set; }
        public int num_intento { get; set; }
        public object cd_NumeroTarjeta { get; set; }
        public object num_numeroAprobacion { get; set; }
    }
}
