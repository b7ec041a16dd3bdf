// Stand-in for Plugin.Geolocator's CrossGeolocator (not served here): only the members this app calls.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using Plugins;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new Geolocalizador();

        /// <summary>
        /// The fix is SELTEVEX_GPS, "lat,lon" in degrees with a dot (default 10.3910,-75.4794).
        /// A value that is not "lat,lon" (e.g. empty or "none") means no fix: the call ends as the
        /// real one does when its timeout passes, with TaskCanceledException.
        /// </summary>
        class Geolocalizador : IGeolocator
        {
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                token?.ThrowIfCancellationRequested();

                var partes = Ajustes.Leer("SELTEVEX_GPS", "10.3910,-75.4794").Split(',');
                if (partes.Length == 2
                    && double.TryParse(partes[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var latitud)
                    && double.TryParse(partes[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var longitud))
                {
                    return Task.FromResult(new Position { Latitude = latitud, Longitude = longitud });
                }

                throw new TaskCanceledException("Sin posición GPS (SELTEVEX_GPS no es \"lat,lon\").");
            }
        }
    }
}
