using System.Globalization;
using Xamarin.Forms.Maps;

namespace SelteVex.CustomRenderers
{
    /// <summary>
    /// Mapa para escoger una ubicación: cada toque deja un solo pin en el punto tocado y lo guarda en
    /// App.PosicionDelFraude, con su dirección (las coordenadas "lat, lon") en App.DireccionSeleccionada.
    /// </summary>
    public class CustomMapLocationSetter : Map
    {
        public void OnTap(Position position)
        {
            string direccion = string.Format(CultureInfo.InvariantCulture, "{0:0.######}, {1:0.######}", position.Latitude, position.Longitude);
            Pins.Clear();
            Pins.Add(new Pin
            {
                Position = position,
                Label = "Ubicación seleccionada",
                Address = direccion,
                Type = PinType.Generic
            });
            App.PosicionDelFraude = position;
            App.DireccionSeleccionada = direccion;
        }
    }
}
