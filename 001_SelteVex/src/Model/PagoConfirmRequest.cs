/*
 * Request carrying a ReferenciaPago and its Contrato, both strings.
 */
namespace SelteVex.Model
{
    public class PagoConfirmRequest
    {
        public string ReferenciaPago { get; set; }
        public string Contrato { get; set; }
    }
}
