/*
 * Pago pairs InformacionPago with DetallePago, and DetallePago holds the totals plus a list of
 * DetallesConceptoPago lines.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelteVex.Model
{
    public class Pago
    {
        public InformacionPago InformacionPago { get; set; }
        public DetallePago DetallePago { get; set; }

    }
    public class DetallesConceptoPago
    {
        public double ValorTotal { get; set; }
        public double IVA { get; set; }
        public string ValorTotalFormato { get; set; }
        public string IVAFormato { get; set; }
        public string Concepto { get; set; }
    }

    public class DetallePago
    {
        /// <summary>
        /// Each amount comes twice, as a double and as a preformatted string. Nothing here derives
        /// one from the other, so they agree only if the sender sets both.
        /// </summary>
        public double ValorNeto { get; set; }
        public double IVA { get; set; }
        public double TotalPagar { get; set; }
        public string ValorNetoFormato { get; set; }
        public string IVAFormato { get; set; }
        public string TotalPagarFormato { get; set; }
        public string ConceptoGeneral { get; set; }
        /// <summary>
        /// Null until set, so check it before enumerating.
        /// </summary>
        public List<DetallesConceptoPago> DetallesConceptoPago { get; set; }
        public string ReferenciaPago { get; set; }
    }
}
