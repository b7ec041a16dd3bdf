using Android.Widget;
using SelteVex.Droid;
using SelteVex.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(MessageAndroid))]
namespace SelteVex.Droid
{
    /// <summary>
    /// Toasts on the application context, so no activity needs to be at hand.
    /// </summary>
    public class MessageAndroid : IMessage
    {
        public void LongAlert(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }

        public void ShortAlert(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
        }
    }
}
