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
    }
}
