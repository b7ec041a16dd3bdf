/*
 * Flat record with an integer id, code and name strings, nullable integer department and country
 * ids, a row-count string and value/label strings.
 */
namespace SelteVex.Model
{
    public class Ciudad
    {
        public int id_Ciudad { get; set; }
        public string cd_Ciudad { get; set; }
        public string nm_Ciudad { get; set; }
        public int? id_Departamento { get; set; }
        public int? id_Pais { get; set; }
        public string num_TotalFilas { get; set; }
        public string value { get; set; }
        public string label { get; set; }
    }
}
