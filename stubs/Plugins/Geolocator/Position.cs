// Stand-in for Plugin.Geolocator's Position (not served here): only the members this app calls.
namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
