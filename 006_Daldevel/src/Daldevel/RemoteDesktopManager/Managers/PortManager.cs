using System.Collections.Generic;
using System.Linq;
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Picks a local port for a tunnel.
    /// </summary>
    public static class PortManager
    {
        /// <summary>
        /// A random port of the range that no program listens on (0 when the range has none free after many tries).
        /// </summary>
        public static int RandomPort(ConnectionEngine engine, int fromValue, int toValue)
        {
            var listeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();

            for (int i = 0; i < 100; i++)
            {
                var port = Random.Shared.Next(fromValue, toValue + 1);

                if (Array.TrueForAll(listeners, (IPEndPoint endPoint) => endPoint.Port != port))
                {
                    return port;
                }
            }

            return 0;
        }

        private const int LastWellKnownPort = 1023;

        private const int LastRegisteredPort = 49151;

        /// <summary>
        /// A random port from fromValue to toValue, leaving out the well-known (up to 1023) and registered (up to 49151)
        /// ports, the ports of the engine's entries and the given ones, as asked, and the ports in use when asked to check;
        /// 0 when no port is left.
        /// </summary>
        public static int RandomPort(ConnectionEngine engine, int fromValue = 10000, int toValue = 65535, bool excludeWellKnownPorts = true, bool excludeRegisteredPorts = true, bool excludeSessionsPorts = true, int[] excludedCustomPorts = null, bool checkPortInUse = false)
        {
            var excluded = new HashSet<int>(excludedCustomPorts ?? Array.Empty<int>());

            if (excludeSessionsPorts && engine != null)
                excluded.UnionWith(engine.Connections.Select(c => c.HostPort));

            if (excludeWellKnownPorts)
                fromValue = Math.Max(fromValue, LastWellKnownPort + 1);

            if (excludeRegisteredPorts)
                fromValue = Math.Max(fromValue, LastRegisteredPort + 1);

            var candidates = Enumerable.Range(fromValue, Math.Max(0, toValue - fromValue + 1)).Where(p => !excluded.Contains(p)).ToList();

            while (candidates.Count > 0)
            {
                var index = Random.Shared.Next(candidates.Count);
                var port = candidates[index];

                if (!checkPortInUse || NativeHelper.NativeHelper.IsPortAvailable(port, "localhost"))
                    return port;

                candidates.RemoveAt(index);
            }

            return 0;
        }
    }
}
