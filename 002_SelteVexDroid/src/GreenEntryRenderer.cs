/*
 * Registers GreenEntryRenderer as the Android renderer for every Xamarin.Forms Entry.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using SelteVex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Entry), typeof(GreenEntryRenderer))]
namespace SelteVex.Droid

{
    /// <summary>
    /// Custom renderer that tints the entry's background green
    /// </summary>
    class GreenEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// Initializes the renderer
        /// </summary>
        /// <param name="context"></param>
        public GreenEntryRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Runs on each element change and exits when the native control or the new element is
        /// missing, such as when the entry is being detached.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null || e.NewElement == null) return;

            // Lollipop (API 21) and later take a background tint list; older versions get a
            // SrcAtop color filter on the background drawable instead, both with RGB(126, 174,
            // 70).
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
