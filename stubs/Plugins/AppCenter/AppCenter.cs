// Stand-in for Microsoft.AppCenter's AppCenter (not served here): only the members this app calls.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>No crash service here: starting it only notes, on the log, which services were asked for.</summary>
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine("AppCenter.Start: " + string.Join(", ", services.Select(s => s.Name)));
        }
    }
}
