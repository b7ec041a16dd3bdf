// Stand-in for Stormlion.PhotoBrowser's PhotoBrowser (not served here): only the members this app calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stormlion.PhotoBrowser
{
    /// <summary>The full-screen photo viewer: the host's screen shows it (the text renderer prints "PHOTOS url ...").</summary>
    public class PhotoBrowser
    {
        /// <summary>The host's screen; without one, the line goes to the console.</summary>
        public static event Action<string> Mostrar;

        public List<Photo> Photos { get; set; }

        public void Show()
        {
            string linea = "PHOTOS " + string.Join(" ", (Photos ?? new List<Photo>()).Select(p => p.URL));
            if (Mostrar != null)
                Mostrar(linea);
            else
                Console.Out.WriteLine(linea);
        }
    }
}
