// Stand-in for CarouselView.FormsPlugin's IndicatorsShape (not served here): only the members this app calls.
namespace CarouselView.FormsPlugin.Abstractions
{
    public enum IndicatorsShape
    {
        Circle
    }
}
