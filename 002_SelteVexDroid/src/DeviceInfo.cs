using SelteVex.Droid;
using SelteVex.Interfaces;
using Android.Telephony;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(SelteVex.Droid.DeviceInfo))]
namespace SelteVex.Droid
{
    public class DeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Line1Number may be null or empty when the SIM does not store the number.
        /// </summary>
        public string GetPhoneNumber()
        {
            var phone = Forms.Context.ApplicationContext.GetSystemService(Android.Content.Context.TelephonyService) as TelephonyManager;
            return phone.Line1Number;
        }
    }
}
