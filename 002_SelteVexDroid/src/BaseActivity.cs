/*
 * Base activity on the Xamarin.Forms AppCompat activity that gives subclasses toast and snackbar
 * helpers, toolbar setup, soft keyboard control and a dialog leading to the app's system settings
 * page. Screen size and orientation changes are declared as handled, so rotating does not recreate
 * it. The snackbar field keeps the last snackbar shown so OnDestroy can dismiss it.
 * setUpToolbarWithBackArrow fills the public toolbar and title fields, so they are set only after
 * it runs on a layout holding them. DispatchTouchEvent hides the keyboard when a tap ends outside
 * a focused text field unless shouldPerformDispatchTouch is false, and permission results are
 * passed on to Plugin.Permissions.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Google.Android.Material.Snackbar;
using Plugin.Permissions;
using System;
using Xamarin.Forms.Platform.Android;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace SelteVex.Droid
{
    [Activity (Label = "BaseActivity",
          Theme = "@style/MainTheme",
          ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Exported=true )]
    public partial class BaseActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Time of the last accepted click in SystemClock.ElapsedRealtime milliseconds since boot;
        /// zero until preventDoubleClick first records one.
        /// </summary>
        protected long lastClickTime;

        /// <summary>
        /// Holds the most recent snackbar from either showSnackbar overload; each call replaces it.
        /// </summary>
        Snackbar snackbar;
        public TextView title;
        public Toolbar toolbar;

        /// <summary>
        /// When false, touches are still dispatched but taps outside the focused field no longer
        /// hide the keyboard.
        /// </summary>
        protected bool shouldPerformDispatchTouch = true;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        protected override void OnStart()
        {
            base.OnStart();
        }



        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Only the snackbar still held in the field is dismissed; one replaced by a later call
            // is not touched.
            if (snackbar != null && snackbar.IsShown)
            {
                snackbar.Dismiss();
            }
        }

        public void showToastShort(string message)
        {
            Toast.MakeText(this, message, ToastLength.Short).Show();
        }

        public void showToastLong(String message)
        {
            Toast.MakeText(this, message, ToastLength.Long).Show();
        }

        /// <summary>
        /// LENGTH goes straight to Snackbar.Make, so it takes the Snackbar duration constants or a
        /// duration in milliseconds. With a null view nothing is shown and the field keeps its
        /// previous snackbar. The message is recolored through the Material snackbar_text view id.
        /// </summary>
        public void showSnackbar(Android.Views.View view, String msg, int LENGTH)
        {

            if (view == null) return;

            snackbar = Snackbar.Make(view, msg, LENGTH);
            var tv =  snackbar.View.FindViewById<TextView>(Resource.Id.snackbar_text);
            tv.SetTextColor(ContextCompat.GetColorStateList(this, Resource.Color.colorWhite));
            snackbar.Show();

        }
        public void showSnackbar(Android.Views.View view, String msg, int LENGTH, String action)
        {

            if (view == null) return;

            snackbar = Snackbar.Make(view, msg, LENGTH);
            // The action only dismisses the snackbar.
            snackbar.SetAction(action, v => { });
            // This overload colors both the action and the message with colorOffWhite, where the
            // overload without an action uses colorWhite for the message.
            snackbar.SetActionTextColor(ContextCompat.GetColor(this, Resource.Color.colorOffWhite));
            var tv = snackbar.View.FindViewById<TextView>(Resource.Id.snackbar_text);
            tv.SetTextColor(ContextCompat.GetColorStateList(this, Resource.Color.colorOffWhite));
            snackbar.Show();

        }


        /// <summary>
        /// Same toolbar setup with the up arrow hidden.
        /// </summary>
        public void setUpToolbar(String strTitle)
        {
            setUpToolbarWithBackArrow(strTitle, false);

        }

        /// <summary>
        /// Shows the up arrow; its tap reaches OnOptionsItemSelected as Android.Resource.Id.Home.
        /// </summary>
        public void setUpToolbarWithBackArrow(String strTitle)
        {
            setUpToolbarWithBackArrow(strTitle, true);
        }

        /// <summary>
        /// Needs a content view that contains Resource.Id.toolbar and txtToolbarTitle. The toolbar
        /// becomes the support action bar (the platform ActionBar stays null on an AppCompat theme),
        /// and the title is set only when that is non-null.
        /// </summary>
        public void setUpToolbarWithBackArrow(String strTitle, bool isBackArrow)
        {
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            AndroidX.AppCompat.App.ActionBar actionbar = SupportActionBar;
            if (actionbar != null)
            {
                actionbar.SetDisplayShowTitleEnabled(false);    // removing app label text
                actionbar.SetDisplayHomeAsUpEnabled(isBackArrow);   // adding  back arrow when required

                // txtToolbarTitle is searched inside the toolbar, so it must be one of the
                // toolbar's descendants.
                title = toolbar.FindViewById<TextView>(Resource.Id.txtToolbarTitle);
                title.Text = strTitle;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow acts as Back; the item is still passed to the base handler and its
            // result is returned.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Records the current time only when at least 1000 ms have passed since the last recorded
        /// click. Example: with the last click at 5000 ms, a call at 5600 ms returns early and
        /// keeps 5000, while a call at 6200 ms stores 6200.
        /// </summary>
        public void preventDoubleClick(Android.Views.View view)
        {
            if (SystemClock.ElapsedRealtime() - lastClickTime < 1000)
            {
                return;
            }
            lastClickTime = SystemClock.ElapsedRealtime();
        }

        public void showSoftKeyboard(EditText editText)
        {
            InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
            // Implicit marks the request as not explicitly made by the user.
            inputMethodManager.ShowSoftInput(editText, ShowFlags.Implicit);

        }

        public void hideSoftKeyboard()
        {
            try
            {
                InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);

                // With no focused view Window.CurrentFocus is null; the resulting exception is
                // caught below and only written to debug output.
                inputMethodManager.HideSoftInputFromWindow(Window.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("La Excepción es: " + ex);
            }
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            bool result = false;
            try
            {
                // Focus is read before dispatching because handling the touch may move it; the
                // check below uses the view that was focused when the touch arrived.
                Android.Views.View v = CurrentFocus;
                result = base.DispatchTouchEvent(ev);
                if (shouldPerformDispatchTouch && v is EditText)
                {
                    Android.Views.View w = CurrentFocus;

                    int[] scrcoords = new int[2];

                    if (w != null)
                    {
                        w.GetLocationOnScreen(scrcoords);
                        // Converts the raw screen point into the coordinate space of the view's
                        // Left and Top. Example: a view at screen x 100 with Left 20 and a tap at
                        // RawX 50 gives x = 50 + 20 - 100 = -30, which is left of Left, so the tap
                        // is outside.
                        float x = ev.RawX + w.Left - scrcoords[0];
                        float y = ev.RawY + w.Top - scrcoords[1];

                        // Only the finger lifting (Up) outside the currently focused view hides
                        // the keyboard; presses and moves are left alone.
                        if (ev.Action == MotionEventActions.Up && (x < w.Left || x >= w.Right || y < w.Top || y > w.Bottom))
                        {
                            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                            imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                        }
                    }
                }
                // The value returned is always the base dispatch's, so hiding the keyboard never
                // changes whether the touch counts as handled.
                return result;
            }
            catch (Exception ex)
            {
                // If the base dispatch itself threw, result is still false here.
                System.Diagnostics.Debug.WriteLine("La Excepción es: " + ex);
                return result;
            }
        }

        public void showPermissionSettingDialog(string message)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetMessage(message);
            // The positive label is a literal string, while the negative one comes from the
            // lbl_cancel resource.
            builder.SetPositiveButton("Configuración", SettingsAction);
            builder.SetNegativeButton(Resource.String.lbl_cancel, CancelAction);
            builder.Create().Show();
        }

        // "Configuración" opens this app's page in the system settings, where the permission can be granted.
        void SettingsAction(object sender, DialogClickEventArgs e)
        {
            // Uri.FromParts builds package:PackageName, which points the app details screen at
            // this app.
            StartActivity(new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings, Android.Net.Uri.FromParts("package", PackageName, null)));
        }

        // Cancel only closes the dialog (the dialog dismisses itself after a button click).
        void CancelAction(object sender, DialogClickEventArgs e)
        {
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Plugin.Permissions learns the outcome of its own requests through this call, so
            // requests made with it would not complete without it.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Callback contract for permission outcomes, each keyed by the request code: granted,
        /// denied, or denied with never ask again.
        /// </summary>
        public interface setPermissionListener
        {
            void OnPermissionGranted(int requestCode);
            void OnPermissionDenied(int requestCode);
            void OnPermissionNeverAsk(int requestCode);
        }

    }
}
