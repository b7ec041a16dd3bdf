/*
 * Removes the background line of Android's native search view under every Xamarin.Forms SearchBar.
 */
using Android.Content;
using SelteVex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SearchBar), typeof(ClearSearchBarRenderer))]
namespace SelteVex.Droid
{
    public class ClearSearchBarRenderer : SearchBarRenderer
    {
        public ClearSearchBarRenderer(Context contex) : base(contex) { }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // search_plate is a platform view with no generated Resource id, so its id is
                // looked up by name at runtime; a transparent background hides the line under the
                // text.
                int id = Resources.GetIdentifier("android:id/search_plate", null, null);
                var searchplate = Control.FindViewById(id);
                searchplate.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
        }
    }
}
