/*
 * Country row; num_TotalFilas, value and label are object-typed, so they accept any JSON value.
 */
namespace SelteVex.Model
{
    public class Pais
    {
        public int id_Pais { get; set; }
        public string cd_Pais { get; set; }
        public string nm_Pais { get; set; }
        public object num_TotalFilas { get; set; }
        public object value { get; set; }
        public object label { get; set; }
    }
}
