// Stand-in for a store lookup (no store service here): CompareVersion always answers false.
using System.Threading.Tasks;
using SelteVex.Droid;
using SelteVex.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(VersionApp))]
namespace SelteVex.Droid
{
    public class VersionApp : IVersionApp
    {
        /// <summary>
        /// The installed versionName (AndroidManifest.xml), e.g. "1.0". App.OnStart compares it part by
        /// part with the server parameter ANDROID_APP_NUMBER_VERSION.
        /// </summary>
        public string GetVersion()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// The app has no store information of its own to compare with, so no update is demanded
        /// here: false. The required version comes from the server (ANDROID_APP_NUMBER_VERSION),
        /// which App.OnStart checks separately.
        /// </summary>
        public Task<bool> CompareVersion()
        {
            return Task.FromResult(false);
        }
    }
}
