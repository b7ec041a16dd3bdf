// Stand-in for the Android DeviceInfo of Forms.Init: a portrait phone screen of 360x640 dp.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelteVex.Headless.Plataforma
{
    internal sealed class InfoDispositivo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }
}
