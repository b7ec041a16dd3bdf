/*
 * Result with an Enviado bool flag plus Documento, Fecha and Descripcion as text; Fecha is a
 * string, not a DateTime.
 */
namespace SelteVex.Model
{
    public class EditAliasResponse
    {
        public bool Enviado { get; set; }

        public string Documento { get; set; }

        public string Fecha { get; set; }

        public string Descripcion { get; set; }
    }
}
