/*
 * Pairs two strings, causa and nomcausa, as settable properties with no logic.
 */
namespace SelteVex.Model
{
    public class Causa
    {
        public string causa { get; set; }
        public string nomcausa { get; set; }
    }
}
