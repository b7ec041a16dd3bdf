/*
 * Query record whose nine properties are all strings, including the dates dt_Inicial and dt_Final
 * and the paging values pageIndex and pageSize, so numbers and dates travel as text.
 */
namespace SelteVex.Model
{
    public class ConsultaHistorial
    {
        public string PassPOL { get; set; }
        public string cd_Banco { get; set; }
        public string cd_Contrato { get; set; }
        public string cd_EstadoTransaccion { get; set; }
        public string cd_Usuario { get; set; }
        public string dt_Final { get; set; }
        public string dt_Inicial { get; set; }
        public string pageIndex { get; set; }
        public string pageSize { get; set; }
    }

}
