// Stands in for Xamarin.Essentials' Android implementation (the assembly the app runs with on a device): the device idiom, from the host's idiom setting.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DeviceIdiom Idiom
        {
            get
            {
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone: return DeviceIdiom.Phone;
                    case TargetIdiom.Tablet: return DeviceIdiom.Tablet;
                    case TargetIdiom.Desktop: return DeviceIdiom.Desktop;
                    default: return DeviceIdiom.Unknown;
                }
            }
        }
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string idiom;

        DeviceIdiom(string idiom) => this.idiom = idiom;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public bool Equals(DeviceIdiom other) => idiom == other.idiom;
        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);
        public override int GetHashCode() => idiom == null ? 0 : idiom.GetHashCode();
        public override string ToString() => idiom ?? "";
        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);
        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }
}
