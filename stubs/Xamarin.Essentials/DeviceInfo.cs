// Stand-in for Xamarin.Essentials.DeviceInfo (not served here as a working build): only the
// members this app calls. The device is the host.
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>The host's operating system, standing for the phone model.</summary>
        public static string Model => RuntimeInformation.OSDescription;

        /// <summary>The host's name, as the phone's name.</summary>
        public static string Name => Environment.MachineName;

        /// <summary>The platform the Forms host plays (Device.RuntimePlatform).</summary>
        public static DevicePlatform Platform => new DevicePlatform(Device.RuntimePlatform);
    }
}
