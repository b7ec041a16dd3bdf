/*
 * Wraps a single url string in an object.
 */
namespace SelteVex.Model
{
    public class UrlPago
    {
        public string url { get; set; }
    }
}
