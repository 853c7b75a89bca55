using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The host of an entry that takes it from a host entry.
    /// </summary>
    public static class HostTypeManager
    {
        /// <summary>
        /// The host entry's host, and the host entry (none when it is not found).
        /// </summary>
        public static (string, Connection) GetHost(ConnectionEngine engine, Connection connection, bool resolve)
        {
            var hostConnection = engine.FindConnection(connection.HostConnectionID);
            return (hostConnection == null ? null : ConnectionTypeManager.GetHost(engine, hostConnection, resolve), hostConnection);
        }

        /// <summary>
        /// Writes the host entry's host into the entry, which then keeps it as its own.
        /// </summary>
        public static void PrepareHost(ConnectionEngine engine, Connection connection, Connection owner, bool resolve)
        {
            var host = GetHost(engine, connection, resolve).Item1;
            connection.HostSourceMode = HostSourceMode.DirectConnection;
            ConnectionTypeManager.SetHost(engine, connection, host ?? string.Empty);
        }
    }
}
