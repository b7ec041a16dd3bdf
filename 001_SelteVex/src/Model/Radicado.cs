/*
 * Holds one codigo string.
 */
namespace SelteVex.Model
{
    public class Radicado
    {
        public string codigo { get; set; }
    }
}
