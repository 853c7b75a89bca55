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
    }
}
