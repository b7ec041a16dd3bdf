/*
 * Pairs an int Value and a Description with an identification type code.
 */
namespace SelteVex.Model
{
    public class TipoDocumento
    {
        public int Value { get; set; }
        public string Description { get; set; }
        public string cd_TipoIdentificacion { get; set; }
    }
}
