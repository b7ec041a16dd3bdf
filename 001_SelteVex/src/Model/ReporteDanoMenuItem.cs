/*
 * Menu entry pairing an imagen string with a texto label.
 */
namespace SelteVex.Model
{
    public class ReporteDanoMenuItem
    {
        public string imagen { get; set; }

        public string texto { get; set; }
    }
}
