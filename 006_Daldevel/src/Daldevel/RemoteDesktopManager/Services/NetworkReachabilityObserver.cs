/*
 * Tracks whether a host is reachable through SystemConfiguration's NetworkReachability. Reachable
 * reads the current flags on demand. The constructor that takes a callback also subscribes to flag
 * changes and schedules the reachability object through ThreadManager, reporting each change as a
 * single bool. Dispose unschedules and releases the reachability object and drops the callback.
 */
using Daldevel.RemoteDesktopManager.Managers;
using SystemConfiguration;
using System;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class NetworkReachabilityObserver : Daldevel.RemoteDesktopManager.INetworkReachabilityObserver, IDisposable
    {
        private readonly string host;
        private readonly NetworkReachability networkReachability;

        public NetworkReachabilityObserver(string host)
        {
            // A null host and an empty host both throw ArgumentNullException.
            if (string.IsNullOrEmpty(host))
                throw new ArgumentNullException("host");

            this.host = host;
            networkReachability = new NetworkReachability(this.host);
        }

        public NetworkReachabilityObserver(string host, Action<bool> reachabilityChanged) : this(host)
        {
            if (reachabilityChanged == null)
                throw new ArgumentNullException("reachabilityChanged");

            this.reachabilityChanged = reachabilityChanged;
            networkReachability.SetNotification(ReachabilityChanged);
            // Only this constructor schedules notifications. An observer built from the host alone
            // can only be polled through Reachable.
            ThreadManager.Invoke(() => networkReachability.Schedule());
        }

        public bool Reachable
        {
            get
            {
                // False when the flags cannot be read.
                return networkReachability.TryGetFlags(out var flags) && IsReachable(flags);
            }
        }

        public void Dispose()
        {
            networkReachability?.Unschedule();
            networkReachability?.Dispose();
            reachabilityChanged = null;
        }

        /// <summary>
        /// For example, Reachable with ConnectionRequired alone gives true. Adding
        /// ConnectionAutomatic gives false, and flags without Reachable always give false.
        /// </summary>
        private static bool IsReachable(NetworkReachabilityFlags flags)
        {
            // reachable and connection automatically, or on demand over inter-connect (USB?) should be fine.
            return flags.HasFlag(NetworkReachabilityFlags.Reachable) &&
                (!flags.HasFlag(NetworkReachabilityFlags.ConnectionAutomatic) ||
                    !flags.HasFlag(NetworkReachabilityFlags.ConnectionRequired));
        }

        private void ReachabilityChanged(NetworkReachabilityFlags flags)
        {
            reachabilityChanged?.Invoke(IsReachable(flags));
        }

        private event Action<bool> reachabilityChanged;
    }
}
