// Stand-in for Xamarin.Forms.Maps.Position (not served here): only the members this app calls.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>A point on the earth in degrees; latitude is clamped to [-90, 90], longitude to [-180, 180].</summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override bool Equals(object obj)
        {
            return obj is Position otra && Latitude == otra.Latitude && Longitude == otra.Longitude;
        }

        public override int GetHashCode()
        {
            return (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"{Latitude},{Longitude}");
        }
    }
}
