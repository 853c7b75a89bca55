/*
 * Builds the server client's entity for an entry from the entry's ID, name and host, tagged with
 * the security provider name it is given.
 */
using Daldevel.Server.Client;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// Entries as the Daldevel Server knows them.
    /// </summary>
    public static class RDMSBusinessHelper
    {
        /// <summary>
        /// Only ID, Name and Host come from the entry, and securityProvider is stored exactly as
        /// passed, null included.
        /// </summary>
        public static ConnectionInfoEntity ToConnectionInfoEntity(ConnectionEngine engine, Connection connection, string securityProvider)
        {
            return new ConnectionInfoEntity { ID = connection.ID, Name = connection.Name, Host = connection.Host, SecurityProvider = securityProvider };
        }
    }
}
