using System.Net.NetworkInformation;

namespace Daldevel.RemoteDesktopManager.Business
{
    public static partial class NetworkHelper
    {
        /// <summary>
        /// A network connection is up; gives way to the getter of NetworkHelper.cs (over the reachability of the
        /// network) when that file comes into the build.
        /// </summary>
        public static bool IsInternetConnected => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// The data source goes offline when the network changes; gives way to the setter of NetworkHelper.cs (over the
        /// reachability of the network, which waits for its SystemConfiguration stand-in) when that file comes in.
        /// </summary>
        public static bool GoOfflineOnNetworkChange
        {
            set
            {
                NetworkChange.NetworkAvailabilityChanged -= GoOffline;
                if (value)
                    NetworkChange.NetworkAvailabilityChanged += GoOffline;
            }
        }

        private static void GoOffline(object sender, NetworkAvailabilityEventArgs e)
        {
            var engine = RemoteDesktopManager.Managers.ConnectionManager.DataSource?.Engine;
            if (engine != null && engine.AllowOffline() && !engine.IsOffline)
                RemoteDesktopManager.Managers.OfflineManager.GoOffline(engine, true);
        }
    }
}
