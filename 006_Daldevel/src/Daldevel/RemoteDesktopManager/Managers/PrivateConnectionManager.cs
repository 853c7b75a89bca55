using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The user's private vault: its engine, and its entries found by name.
    /// </summary>
    public static class PrivateConnectionManager
    {
        public static ConnectionEngine Engine { get; set; }

        public static Connection FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameter)
        {
            return Engine?.Connections.FirstOrDefault(c => string.Equals(c.Name, parameter.SearchString, System.StringComparison.OrdinalIgnoreCase)
                && (parameter.ConnectionTypes == null || parameter.ConnectionTypes.Contains(c.ConnectionType)));
        }

        public static IEnumerable<Connection> GetConnections(ConnectionEngine engine)
        {
            return engine.UserEngine.Connections;
        }
    }
}
