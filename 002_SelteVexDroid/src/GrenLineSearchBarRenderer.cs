/*
 * Tints the native search view behind every Xamarin.Forms SearchBar with RGB(126, 174, 70).
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using SelteVex.Droid;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(SearchBar), typeof(GrenLineSearchBarRenderer))]
namespace SelteVex.Droid
{
    public class GrenLineSearchBarRenderer : SearchBarRenderer
    {
        public GrenLineSearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            // Skipped when the native control or the element is missing, such as when the search
            // bar is being detached.
            if (Control != null && Element != null)
            {
                // Lollipop (API 21) and later take a background tint list; older versions get a
                // SrcAtop color filter over the background drawable's pixels.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    Control.BackgroundTintList = ColorStateList.ValueOf(Color.Rgb(126, 174, 70));
                }
                else
                {
                    Control.Background.SetColorFilter(Color.Rgb(126, 174, 70), PorterDuff.Mode.SrcAtop);
                }
            }


        }
    }
}
