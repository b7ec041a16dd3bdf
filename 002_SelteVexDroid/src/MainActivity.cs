using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace SelteVex.Droid
{
    /// <summary>
    /// The Android start: initialises Forms and the plugins, then hands over to the shared App.
    /// </summary>
    [Activity(Label = "@string/app_name",
              Icon = "@drawable/icon",
              Theme = "@style/MainTheme",
              MainLauncher = true,
              ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Exported = true)]
    public class MainActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Plugin.Permissions, Geolocator, Media and FilePicker find the activity through this.
            global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, savedInstanceState);
            global::Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Rg.Plugins.Popup.Popup.Init(this);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            global::Xamarin.FormsMaps.Init(this, savedInstanceState);
            global::CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            global::Stormlion.PhotoBrowser.Droid.Platform.Init(this);

            // LogService writes its VerLog folder here: the app's own folder on external storage,
            // which needs no storage permission (internal files folder when none is mounted).
            App.ExternalStorageDirectory = (GetExternalFilesDir(null) ?? FilesDir).AbsolutePath;

            LoadApplication(new App());
        }

        /// <summary>
        /// Xamarin.Essentials gets the result here; BaseActivity forwards it to Plugin.Permissions.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            global::Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// An open Rg popup takes the back button first; with none open, the usual back runs.
        /// </summary>
        public override void OnBackPressed()
        {
            global::Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }
    }
}
