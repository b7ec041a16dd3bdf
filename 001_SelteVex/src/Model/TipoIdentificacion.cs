/*
 * Describes an identification type by an int id plus code, name and description strings.
 */
namespace SelteVex.Model
{
    public class TipoIdentificacion
    {
        public int id_TipoIdentificacion { get; set; }
        public string cd_TipoIdentificacion { get; set; }
        public string nm_TipoIdentificacion { get; set; }
        public string ds_TipoIdentificacion { get; set; }
    }
}
