/*
 * Describes a claim type by description, code, email and a bool state.
 */
namespace SelteVex.Model
{
    public class TipoReclamo
    {
        public string Descripcion { get; set; }
        public string Codigo { get; set; }
        public string Correo { get; set; }
        public bool Estado { get; set; }
    }
}
