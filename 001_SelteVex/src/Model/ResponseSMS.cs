/*
 * Describes an SMS batch result: client, lot id, reception time, numeric and text result,
 * processed count, reference and IP. It also holds a list of Sms entries, each with id, number,
 * text, send time, area name, price and its own result.
 */
using System;
using System.Collections.Generic;

namespace SelteVex.Model
{
    public class ResponseSMS
    {

        public string Cliente { get; set; }
        public int Lote_id { get; set; }
        public DateTime Fecha_Recepcion { get; set; }
        public int Resultado { get; set; }
        public string Resultado_t { get; set; }
        public int Sms_Procesados { get; set; }
        public string Referencia { get; set; }
        public string Ip { get; set; }
        /// <summary>
        /// The list is named sms, and each Sms item also has a string property sms holding its
        /// text.
        /// </summary>
        public List<Sms> sms { get; set; }
    }

    public class Sms
    {
        public string id { get; set; }
        public string numero { get; set; }
        public string sms { get; set; }
        public DateTime fecha_envio { get; set; }
        public string ind_area_nom { get; set; }
        public double precio_sms { get; set; }
        public string resultado_t { get; set; }
        public string resultado { get; set; }
    }
}
