/*
 * Wraps macOS SystemConfiguration to report connectivity, look up the primary network interface
 * and its IPv4 address, and optionally take the current data source offline when the network
 * changes. One reachability watcher for IPAddress.Any is created lazily, when
 * GoOfflineOnNetworkChange is first set to true or when IsInternetConnected is read, and it then
 * stays scheduled. Each change it reports goes through GlobalNetworkReachabilityChanged to the
 * handlers on the shared onNetworkReachabilityChanged delegate. The address lookups do not use
 * that watcher and read the dynamic store on every call.
 */
using System.Net;
using CoreFoundation;
using Foundation;
using ObjCRuntime;
using SystemConfiguration;

namespace Daldevel.RemoteDesktopManager.Business
{
    public static partial class NetworkHelper
    {
        private static NetworkReachability globalNetworkReachability;
        private static bool goOfflineOnNetworkChange;
        /// <summary>
        /// Multicast handler list fed by the watcher; it holds GoOffline only while
        /// GoOfflineOnNetworkChange is true.
        /// </summary>
        private static NetworkReachability.Notification onNetworkReachabilityChanged;

        public static bool GoOfflineOnNetworkChange
        {
            set
            {
                if (value)
                {
                    // Guarded so that setting true twice does not add GoOffline a second time,
                    // which would make it run twice per change.
                    if (!goOfflineOnNetworkChange)
                    {
                        goOfflineOnNetworkChange = true;
                        InitializeGlobalNetworkReachability();
                        onNetworkReachabilityChanged += GoOffline;
                    }
                }
                else if (goOfflineOnNetworkChange)
                {
                    // Turning it off only unsubscribes the handler; the watcher stays created and
                    // scheduled.
                    goOfflineOnNetworkChange = false;
                    onNetworkReachabilityChanged -= GoOffline;
                }
            }
        }

        /// <summary>
        /// False when the flags cannot be read; a destination that is reachable but first needs a
        /// connection to be set up also counts as not connected.
        /// </summary>
        public static bool IsInternetConnected => GlobalNetworkReachability.TryGetFlags(out var flags)
            && flags.HasFlag(NetworkReachabilityFlags.Reachable) && !flags.HasFlag(NetworkReachabilityFlags.ConnectionRequired);

        private static NetworkReachability GlobalNetworkReachability
        {
            get
            {
                InitializeGlobalNetworkReachability();
                return globalNetworkReachability;
            }
        }

        public static string GetIPv4Address(string networkInterface)
        {
            if (string.IsNullOrEmpty(networkInterface))
                return null;

            var storeRef = new Client.SCDynamicStore("FindCurrentInterfaceIpMac");
            // ReSharper disable once InconsistentNaming
            var IP4Dict = Runtime.GetNSObject(storeRef.CopyValue($"State:/Network/Interface/{networkInterface}/IPv4")) as NSDictionary;
            // Takes the first entry of the interface's Addresses array; null comes back when the
            // store key, the array or that first string is missing.
            var addresses = IP4Dict?.ObjectForKey(new NSString("Addresses")) as NSArray;

            if (addresses != null && addresses.Count > 0)
            {
                var currentAddress = Runtime.GetNSObject(addresses.ValueAt(0)) as NSString;

                if (currentAddress is null)
                {
                    return null;
                }

                return currentAddress.ToString();
            }

            return null;
        }

        public static string GetPrimaryIPv4Address()
        {
            return GetIPv4Address(GetPrimaryNetworkInterface());
        }

        public static string GetPrimaryNetworkInterface()
        {
            var storeRef = new Client.SCDynamicStore("FindCurrentInterfaceIpMac");
            // ReSharper disable once InconsistentNaming
            var globalIPv4Ref = Runtime.GetNSObject(storeRef.CopyValue("State:/Network/Global/IPv4")) as NSDictionary;

            if (globalIPv4Ref is null)
            {
                return null;
            }

            var currentInterface = globalIPv4Ref.ValueForKey(new NSString("PrimaryInterface")) as NSString;

            if (currentInterface is null)
            {
                return null;
            }

            return currentInterface.ToString();
        }

        private static void GlobalNetworkReachabilityChanged(NetworkReachabilityFlags flags)
        {
            onNetworkReachabilityChanged?.Invoke(flags);
        }

        /// <summary>
        /// Runs on every reported change, whatever the flags say, and acts only when the current
        /// engine supports offline mode and is not already offline.
        /// </summary>
        private static void GoOffline(NetworkReachabilityFlags flags)
        {
            if (RemoteDesktopManager.Managers.OfflineManager.IsSupported(RemoteDesktopManager.Managers.ConnectionManager.DataSource.Engine) && !RemoteDesktopManager.Managers.ConnectionManager.DataSource.Engine.IsOffline)
            {
                RemoteDesktopManager.Managers.OfflineManager.GoOffline(RemoteDesktopManager.Managers.ConnectionManager.DataSource.Engine, true);
            }
        }

        private static void InitializeGlobalNetworkReachability()
        {
            if (globalNetworkReachability is null)
            {
                // Watching IPAddress.Any tracks general connectivity rather than one host;
                // Schedule puts the watcher on a run loop so the notification set just before can
                // be delivered.
                globalNetworkReachability = new NetworkReachability(IPAddress.Any);
                globalNetworkReachability.SetNotification(GlobalNetworkReachabilityChanged);
                globalNetworkReachability.Schedule();
            }
        }

    }
}
