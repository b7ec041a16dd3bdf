// Stand-in for Xamarin.Essentials.DevicePlatform (not served here as a working build): only the
// members this app calls.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Compares platforms by name; this stub predefines only iOS, where Xamarin.Essentials also has
    /// Android, UWP and others.
    /// </summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string nombre;

        internal DevicePlatform(string nombre)
        {
            this.nombre = nombre;
        }

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => string.Equals(nombre, other.nombre, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform otra && Equals(otra);

        public override int GetHashCode() => nombre == null ? 0 : nombre.GetHashCode();

        public override string ToString() => nombre ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
