// Stand-in for Xamarin.Forms.Maps.Pin (not served here): only the members this app calls.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>A marker on a Map. The host raises Clicked through SendMarkerClick when a pin is tapped.</summary>
    public class Pin : Element
    {
        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }

        public PinType Type { get; set; }

        public event EventHandler Clicked;

        /// <summary>Raises Clicked; true when someone handled it.</summary>
        public bool SendMarkerClick()
        {
            var manejador = Clicked;
            manejador?.Invoke(this, EventArgs.Empty);
            return manejador != null;
        }
    }
}
