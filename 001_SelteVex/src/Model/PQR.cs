/*
 * Three strings: codigo, descripcion and fechaPQR, with the date kept as text.
 */
namespace SelteVex.Model
{
    public class PQR
    {
        public string codigo { get; set; }
        public string descripcion { get; set; }
        public string fechaPQR { get; set; }
    }
}
