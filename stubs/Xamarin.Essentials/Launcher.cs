// Stand-in for Xamarin.Essentials.Launcher (not served here as a working build): only the members
// this app calls. Opening is handed on to Xamarin.Forms' Device.OpenUri, which the host answers.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
#pragma warning disable CS0618 // Device.OpenUri is the host's way out here.
            Device.OpenUri(uri);
#pragma warning restore CS0618
            return Task.CompletedTask;
        }
    }
}
