/*
 * Carries the strings documentos and uid_Contrato plus the integer id_UsuarioDNN.
 */
namespace SelteVex.Model
{
    public class AgruparFacturas
    {
        public string documentos { get; set; }
        public string uid_Contrato { get; set; }
        public int id_UsuarioDNN { get; set; }
    }
}
