/*
 * Response holding a single Mensaje string.
 */
namespace SelteVex.Model
{
    public class ReporteDanoResponse
    {
        public string Mensaje { get; set; }
    }
}
