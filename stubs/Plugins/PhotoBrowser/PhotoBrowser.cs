// Stand-in for Stormlion.PhotoBrowser's PhotoBrowser (not served here): only the members this app calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stormlion.PhotoBrowser
{
    /// <summary>The full-screen photo viewer: on the text screen, one line "PHOTOS url ...".</summary>
    public class PhotoBrowser
    {
        public List<Photo> Photos { get; set; }

        public void Show()
        {
            Console.Out.WriteLine("PHOTOS " + string.Join(" ", (Photos ?? new List<Photo>()).Select(p => p.URL)));
        }
    }
}
