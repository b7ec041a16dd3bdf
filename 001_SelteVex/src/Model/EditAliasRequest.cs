/*
 * Request carrying poliza, email and alias, all as strings.
 */
namespace SelteVex.Model
{
    public class EditAliasRequest
    {
        public string poliza { get; set; }

        public string email { get; set; }

        public string alias { get; set; }
    }
}
