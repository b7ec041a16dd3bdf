/*
 * Maps one billing document from JSON onto properties ready for display. JsonProperty attributes
 * bind the server's field names, and computed getters turn Valor and Vence into text under the
 * es-CO culture. The members without an attribute (Consumo, the image sources, Seleccionado,
 * Alias, Fila) bind only under their own names.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteVex.Model
{
    public class Documento
    {
        [JsonProperty("cd_TipoDocumento")]
        public string TipoDocumento { get; set; }

        [JsonProperty("cd_EstadosPagoDocumento")]
        public string Estado { get; set; }

        [JsonProperty("cd_NumeroDocumento")]
        public string NumeroFactura { get; set; }

        [JsonProperty("cd_Periodo")]
        public string Periodo { get; set; }

        [JsonProperty("amt_ValorMes")]
        public double Valor { get; set; }

        /// <summary>
        /// Read-only in practice: the getter recomputes the currency text from Valor on every read,
        /// and the empty setter discards writes, so neither a two-way binding nor a deserializer
        /// can change it.
        /// </summary>
        public string ValorString
        {
            get
            {
                return string.Format(new CultureInfo("es-CO"), "{0:C}", Valor);
            }
            set
            {
            }
        }

        [JsonProperty("cd_Poliza")]
        public string NIC { get; set; }

        [JsonProperty("dt_Vencimiento")]
        public DateTime Vence { get; set; }

        /// <summary>
        /// Custom pattern with literal dashes and the month first: day 5 of month 3 gives 03-05
        /// followed by the four-digit year, whatever the culture's date separator is. The empty
        /// setter discards any assigned value.
        /// </summary>
        public string VenceString
        {
            get
            {
                return string.Format(new CultureInfo("es-CO"), "{0:MM-dd-yyyy}", Vence);
            }
            set
            {
            }
        }

        public string Consumo { get; set; }

        [JsonProperty("num_TotalFilas")]
        public int num_TotalFilas { get; set; }

        [JsonProperty("cd_NumeroReciboCaja")]
        public string cd_NumeroReciboCaja { get; set; }

        [JsonProperty("cd_CodigoBarras")]
        public string cd_CodigoBarras { get; set; }

        [JsonProperty("ds_Direccion")]
        public string ds_Direccion { get; set; }

        public ImageSource PSE { get; set; }

        public ImageSource VerDetalle { get; set; }

        public ImageSource VerPdf { get; set; }

        public bool Seleccionado { get; set; }

        public string Alias { get; set; }
        public int Fila { get; set; }
    }
}
