/*
 * Popup page renderer whose touch dispatch catches any exception and then reports the touch as not
 * handled instead of letting it propagate.
 */
using Android.Content;
using Android.Views;
using Rg.Plugins.Popup.Droid.Renderers;
using System;

namespace SelteVex.Droid
{
    internal class CustomPopUpPageRenderer : PopupPageRenderer
    {
        public CustomPopUpPageRenderer(Context context) : base(context)
        {
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            try
            {
                return base.DispatchTouchEvent(e);
            }
            catch (Exception)
            {
                return false;
            }
        }


    }
}
