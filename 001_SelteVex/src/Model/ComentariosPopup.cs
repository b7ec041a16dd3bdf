/*
 * Wraps a single string, Comentarios, as a settable property.
 */
namespace SelteVex.Model
{
    public class ComentariosPopup
    {
        public string Comentarios { get; set; }
    }
}
