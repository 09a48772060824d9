// Stand-in for the Plugin.Connectivity plugin, written from the app's use of it.
// IsConnected reports whether this machine has a network interface up; ConnectivityChanged is
// raised on the main thread when that changes. Tests set Override to make it report a state.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        bool? connectedOverride;

        public ConnectivityImplementation()
        {
            NetworkChange.NetworkAvailabilityChanged += (s, e) =>
            {
                if (connectedOverride == null)
                    Device.BeginInvokeOnMainThread(() => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs()));
            };
        }

        public bool IsConnected => connectedOverride ?? NetworkInterface.GetIsNetworkAvailable();

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// For tests: null reports the machine's own state; true or false is reported instead of
        /// it. Setting it raises ConnectivityChanged on the caller's thread when IsConnected changes.
        /// </summary>
        public bool? Override
        {
            get { return connectedOverride; }
            set
            {
                bool was = IsConnected;
                connectedOverride = value;
                if (IsConnected != was)
                    ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs());
            }
        }
    }
}
