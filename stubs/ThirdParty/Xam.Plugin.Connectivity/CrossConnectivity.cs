// Stands in for Xam.Plugin.Connectivity: CrossConnectivity, raising its events from the machine's network changes.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class ConnectivityTypeChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public delegate void ConnectivityTypeChangedEventHandler(object sender, ConnectivityTypeChangedEventArgs e);

    public interface IConnectivity
    {
        bool IsConnected { get; }

        event ConnectivityChangedEventHandler ConnectivityChanged;

        event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly Lazy<IConnectivity> implementation = new Lazy<IConnectivity>(() => new ConnectivityImplementation());

        public static IConnectivity Current => implementation.Value;
    }

    class ConnectivityImplementation : IConnectivity
    {
        public ConnectivityImplementation()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
            NetworkChange.NetworkAddressChanged += (sender, e) =>
                ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = IsConnected });
        }

        public event ConnectivityChangedEventHandler ConnectivityChanged;

        public event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
