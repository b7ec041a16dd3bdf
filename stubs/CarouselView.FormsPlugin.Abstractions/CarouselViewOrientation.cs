// Stand-in for CarouselView.FormsPlugin's CarouselViewOrientation (not served here): only the members this app calls.
namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal
    }
}
