/*
 * Request naming a Contrato, a ReferenciaPago, a Gateway string and a DatosAdicionales object.
 */
namespace SelteVex.Model
{
    public class PagoRequest
    {
        public string Contrato { get; set; }
        public string ReferenciaPago { get; set; }
        public string Gateway { get; set; }
        public DatosAdicionales datosAdicionales { get; set; }
    }
}
