/*
 * Holds a single Poliza string.
 */
namespace SelteVex.Model
{
    public class ValidacionNicResponse
    {
        public string Poliza { get; set; }
    }
}
