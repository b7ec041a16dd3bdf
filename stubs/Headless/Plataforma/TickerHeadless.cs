// Stand-in for the Android animation ticker: nothing is drawn, so animations are off as on a phone
// with animations disabled, and Forms finishes each one at once with its final value.
using Xamarin.Forms.Internals;

namespace SelteVex.Headless.Plataforma
{
    internal sealed class TickerHeadless : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }
}
