/*
 * Value/Description pair, where Value is an integer code and Description is its text.
 */
namespace SelteVex.Model
{
    public class EstadoDocumento
    {
        public int Value { get; set; }
        public string Description { get; set; }
    }
}
