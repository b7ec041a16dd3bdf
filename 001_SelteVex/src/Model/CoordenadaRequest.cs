/*
 * Carries one latitude and longitude pair as double properties.
 */
namespace SelteVex.Model
{
    public class CoordenadaRequest
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
