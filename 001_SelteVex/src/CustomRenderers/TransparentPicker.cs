using Xamarin.Forms;

namespace SelteVex.CustomRenderers
{
    /// <summary>
    /// Picker sin borde ni fondo propio (el renderer de la plataforma lo dibuja transparente).
    /// </summary>
    public class TransparentPicker : Picker
    {
    }
}
