/*
 * Result with an Error flag and ErrorMsg text; Error is false when the field is absent.
 */
namespace SelteVex.Model
{
    public class FavoriteResponse
    {
        public bool Error { get; set; }
        public string ErrorMsg { get; set; }
    }
}
