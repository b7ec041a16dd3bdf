// Stand-in for Microsoft.AppCenter.Crashes (not served here): only the members this app calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>A tracked error is written to the log (standard error) instead of being sent.</summary>
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var datos = properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.Error.WriteLine("Crashes.TrackError: " + exception + datos);
        }
    }
}
