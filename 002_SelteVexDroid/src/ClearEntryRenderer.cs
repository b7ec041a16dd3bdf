using Android.Content;
using SelteVex.Droid;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;

[assembly: ExportRenderer(typeof(Entry), typeof(ClearEntryRenderer))]
namespace SelteVex.Droid
{
    /// <summary>
    /// Gives every Entry a transparent background, a grey hint and no suggestions.
    /// </summary>
    public class ClearEntryRenderer : EntryRenderer
    {
        public ClearEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                var gradientDrawable = new Android.Graphics.Drawables.GradientDrawable();
                gradientDrawable.SetColor((int)Android.Graphics.Color.Transparent); //--set inner

                Control.SetBackgroundDrawable(gradientDrawable);

                Control.SetRawInputType(InputTypes.TextFlagNoSuggestions);

                Control.SetHintTextColor(Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Gray));

                // Only Keyboard.Numeric gets the number class. Every other keyboard, such as email
                // or telephone, falls back to plain text without suggestions. A password entry
                // keeps its password variation, so its text stays hidden.
                if (Element.Keyboard == Keyboard.Numeric)
                {
                    Control.InputType = InputTypes.ClassNumber | (Element.IsPassword ? InputTypes.NumberVariationPassword : 0);
                }
                else
                {
                    Control.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions | (Element.IsPassword ? InputTypes.TextVariationPassword : 0);
                }
            }
        }
    }
}
