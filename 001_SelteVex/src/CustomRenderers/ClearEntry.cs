using Xamarin.Forms;

namespace SelteVex.CustomRenderers
{
    /// <summary>
    /// Entry sin borde ni fondo propio (el renderer de la plataforma le quita el subrayado).
    /// </summary>
    public class ClearEntry : Entry
    {
    }
}
