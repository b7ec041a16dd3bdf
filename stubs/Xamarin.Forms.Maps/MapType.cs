// Stand-in for Xamarin.Forms.Maps.MapType (not served here): only the members this app calls.
namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street
    }
}
