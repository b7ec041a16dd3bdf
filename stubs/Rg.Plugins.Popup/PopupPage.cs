// Stand-in for Rg.Plugins.Popup's PopupPage (not served here): only the members this app calls.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown above the current page by PopupNavigation. A hardware back goes to the top
    /// popup: the host calls SendBackButtonPressed() on it and pops it when that returns false.
    /// </summary>
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// Page's own back handling would pop a modal page of the application; a popup only says
        /// "not handled", so PopupNavigation closes it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
