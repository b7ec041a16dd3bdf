// Stand-in for Rg.Plugins.Popup's Animations namespace (not served here). The app only names the
// namespace in a using, so it holds no public type.
namespace Rg.Plugins.Popup.Animations
{
    internal static class EspacioDeNombres
    {
    }
}
