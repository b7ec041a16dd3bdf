/*
 * Tints the native control of every Xamarin.Forms DatePicker with RGB(126, 174, 70). Nothing is
 * done when the control or the new element is missing, such as when the picker is being detached.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using SelteVex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(DatePicker), typeof(GreenDatePickerRenderer))]
namespace SelteVex.Droid
{
    public class GreenDatePickerRenderer : DatePickerRenderer
    {
        public GreenDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (Control == null || e.NewElement == null) return;

            // From Lollipop (API 21) a background tint list recolors the native background; older
            // versions lack it, so a SrcAtop color filter paints the color over the background
            // drawable's own pixels.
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
