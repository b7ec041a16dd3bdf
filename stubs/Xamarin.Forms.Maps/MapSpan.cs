// Stand-in for Xamarin.Forms.Maps.MapSpan (not served here): only the members this app calls.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>The area a map shows: a centre and its height and width in degrees.</summary>
    public sealed class MapSpan
    {
        // Mean radius of the earth, as the real package uses for its conversions.
        const double RadioTierraKm = 6371.0;
        const double KmPorGradoLatitud = RadioTierraKm * 2 * Math.PI / 360.0;

        MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(latitudeDegrees, 90.0);
            LongitudeDegrees = Math.Min(longitudeDegrees, 180.0);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>Half the smaller side of the span.</summary>
        public Distance Radius
        {
            get
            {
                double alto = LatitudeDegrees * KmPorGradoLatitud;
                double ancho = LongitudeDegrees * KmPorGradoLatitud * Math.Cos(Center.Latitude * Math.PI / 180.0);
                return Distance.FromMeters(Math.Min(alto, ancho) / 2 * 1000);
            }
        }

        /// <summary>A span whose smaller side is twice the radius, centred on center.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double gradosLatitud = 2 * radius.Meters / 1000 / KmPorGradoLatitud;
            double cosLatitud = Math.Cos(center.Latitude * Math.PI / 180.0);
            double gradosLongitud = cosLatitud > 1e-9 ? gradosLatitud / cosLatitud : 360.0;
            return new MapSpan(center, gradosLatitud, gradosLongitud);
        }
    }
}
