/*
 * Describes one PQR concept by id, code, name and numbered name, linked to a request type through
 * id_TipoSolicitudPQR.
 */
namespace SelteVex.Model
{
    public class TipoConcepto
    {
        public string id_ConceptoPQR { get; set; }
        public string cd_ConceptoPQR { get; set; }
        public string nm_ConceptoPQR { get; set; }
        public string nm_ConceptoPQR_num { get; set; }
        public string id_TipoSolicitudPQR { get; set; }
    }
}
