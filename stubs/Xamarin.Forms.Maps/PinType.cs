// Stand-in for Xamarin.Forms.Maps.PinType (not served here): only the members this app calls.
namespace Xamarin.Forms.Maps
{
    public enum PinType
    {
        Generic,
        Place
    }
}
