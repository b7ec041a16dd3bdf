/*
 * Groups documents for one contract; documentos is a single string, so any list has to be packed
 * into it, alongside uid_Contrato and id_UsuarioDNN.
 */
namespace SelteVex.Model
{
    public class DocumentoAgrupado
    {
        public string documentos { get; set; }
        public string uid_Contrato { get; set; }
        public int id_UsuarioDNN { get; set; }
    }
}
