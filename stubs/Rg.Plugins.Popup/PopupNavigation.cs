// Stand-in for Rg.Plugins.Popup's PopupNavigation (not served here): only the members this app calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PilaPopups();

        /// <summary>
        /// Keeps the open popups. A pushed page hangs from the application (so DisplayAlert and
        /// application resources reach it) and gets Appearing; a popped one gets Disappearing.
        /// </summary>
        class PilaPopups : IPopupNavigation
        {
            readonly List<PopupPage> pila = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => pila;

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                if (pila.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");

                page.Parent = Application.Current;
                pila.Add(page);
                ((IPageController)page).SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (pila.Count == 0)
                    throw new IndexOutOfRangeException("There is not page in PopupStack");

                var page = pila[pila.Count - 1];
                pila.RemoveAt(pila.Count - 1);
                ((IPageController)page).SendDisappearing();
                page.Parent = null;
                return Task.CompletedTask;
            }
        }
    }
}
