/*
 * Gives every Xamarin.Forms Picker, drawn by the AppCompat picker renderer, the same tint RGB(126,
 * 174, 70) as the date picker and entry renderers.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using SelteVex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Picker),typeof(GreenPickerRenderer))]
namespace SelteVex.Droid
{
    public class GreenPickerRenderer : PickerRenderer
    {
        public GreenPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Skipped when the native control or the element is missing, such as when the picker
            // is being detached.
            if (Control != null && Element != null)
            {
                // Lollipop (API 21) and later take a background tint list; older versions get a
                // SrcAtop color filter on the background drawable.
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
