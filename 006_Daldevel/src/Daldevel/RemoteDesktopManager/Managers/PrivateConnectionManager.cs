using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The entries of the user's own vault.
    /// </summary>
    public static class PrivateConnectionManager
    {
        public static IEnumerable<Connection> GetConnections(ConnectionEngine engine)
        {
            return engine.UserEngine.Connections;
        }
    }
}
