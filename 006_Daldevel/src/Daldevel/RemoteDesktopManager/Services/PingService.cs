/*
 * Exposes host reachability checks, host name and IP resolution, URL checks and wake-up through
 * IPingService. Each method forwards to the static PingManager, and ResolveHostIP adds its own
 * null handling.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PingService : IPingService
    {
        public bool CheckForServerAvailability { get; }

        public string LocalIP => PingManager.LocalIP;

        public string ServiceName => nameof(PingService);

        public string GetHostName(string host, bool showErrorMessage)
        {
            return PingManager.GetHostName(host, showErrorMessage);
        }

        public ConnectionIsAvailable GetIsOnlineResult(ConnectionEngine engine, Connection connection)
        {
            return PingManager.GetIsOnlineResult(engine, connection);
        }

        public bool IsOnline(IsOnlineParameter parameters)
        {
            return PingManager.IsOnline(parameters);
        }

        /// <summary>
        /// Returns a string rather than a bool; its content comes from the manager, based on the
        /// alternate host list and the chosen ping method.
        /// </summary>
        public string IsOnlineAlternateHostList(ConnectionEngine engine, Connection connection, IEnumerable<string> alternateHostList, PingConnectionMethod method)
        {
            return PingManager.IsOnlineAlternateHostList(engine, connection, alternateHostList, method);
        }

        public bool IsUrlOnline(string url)
        {
            return PingManager.IsUrlOnline(url);
        }

        public bool IsValidIP(string fromIp)
        {
            return PingManager.IsValidIP(fromIp);
        }

        public string ResolveHostIP(string host)
        {
            // Passes true as the second argument and turns the result into text with ToString. A
            // null result becomes an empty string, so callers never get null and must test for an
            // empty string instead.
            return PingManager.ResolveHostIP(host, true)?.ToString() ?? string.Empty;
        }

        public bool WakeUp(Connection connection)
        {
            return PingManager.WakeUp(connection);
        }
    }
}
