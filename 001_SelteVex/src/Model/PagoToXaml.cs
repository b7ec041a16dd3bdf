/*
 * Flattens identification, user and payment fields into one object for page binding. The
 * concept-level fields reuse the DetallesConceptoPago names, and the DetallePago ones take a
 * DetallePago suffix where the names would clash.
 */
namespace SelteVex.Model
{
    public class PagoToXaml
    {
        public string NombreCompleto { get; set; }
        public string TipoIdentificacion { get; set; }
        public string NumeroIdentificacion { get; set; }
        /// <summary>
        /// Recomputed on each read: TipoIdentificacion CC with NumeroIdentificacion 123 gives CC -
        /// 123, null parts become empty so both null give  - , and the setter discards writes.
        /// </summary>
        public string TipoNumeroIdentificacion { get { return TipoIdentificacion + " - " + NumeroIdentificacion; } set { } }
        public string Usuario { get; set; }
        public string Correo { get; set; }
        public string DireccionIP { get; set; }
        public int EstadoPago { get; set; }
        public bool Finalizado { get; set; }

        public double ValorTotal { get; set; }
        public double IVA { get; set; }
        public string ValorTotalFormato { get; set; }
        public string IVAFormato { get; set; }
        public string Concepto { get; set; }


        public double ValorNeto { get; set; }
        public double IVADetallePago { get; set; }
        public double TotalPagar { get; set; }
        public string ValorNetoFormato { get; set; }
        public string IVAFormatoDetallePago { get; set; }
        public string TotalPagarFormato { get; set; }
        public string ConceptoGeneral { get; set; }
        public string ReferenciaPago { get; set; }
    }
}
