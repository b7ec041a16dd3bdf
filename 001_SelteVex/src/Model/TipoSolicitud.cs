/*
 * Names a PQR request type by string id, name and numbered name.
 */
namespace SelteVex.Model
{
    public class TipoSolicitud
    {
        public string id_TipoSolicitudPQR { get; set; }
        public string nm_TipoSolicitudPQR { get; set; }
        public string nm_TipoSolicitudPQR_num { get; set; }
    }
}
