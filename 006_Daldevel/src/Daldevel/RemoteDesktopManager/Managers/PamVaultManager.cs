using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The vault of privileged accounts, which the data source holds when it supports one.
    /// </summary>
    public static class PamVaultManager
    {
        public static bool IsSupported(ConnectionEngine engine)
        {
            return engine?.DataSource?.IsPamVaultSupported == true;
        }

        public static Connection[] Connections => EngineCurrencyManager.CurrentEngine?.PamEngine?.Connections.ToArray() ?? System.Array.Empty<Connection>();

        /// <summary>
        /// Whether a privileged account's password is the one its provider holds, as the last check found.
        /// </summary>
        public static PamSyncStatus GetSyncStatus(ConnectionEngine engine, Connection connection)
        {
            return connection.PAM.SyncStatus;
        }
    }
}
