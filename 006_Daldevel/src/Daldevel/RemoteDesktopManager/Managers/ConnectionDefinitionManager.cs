using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Which kinds of entry are sessions: all but folders, credentials, data entries, contacts, documents, tools, VPNs,
    /// synchronizers and the privileged-access and data-source entries.
    /// </summary>
    public static class ConnectionDefinitionManager
    {
        private static readonly ConnectionType[] notSessions =
        {
            ConnectionType.Group, ConnectionType.Credential, ConnectionType.DataEntry, ConnectionType.Contact, ConnectionType.Document,
            ConnectionType.MacroScriptTool, ConnectionType.VPN, ConnectionType.SyncProfile, ConnectionType.DataSourceRoot,
            ConnectionType.PamProfile, ConnectionType.PamProvider, ConnectionType.PamScriptConfiguration, ConnectionType.TemplateGroup
        };

        public static bool IsSessionType(ConnectionType connectionType) => System.Array.IndexOf(notSessions, connectionType) < 0;

        public static bool IsSessionType(Connection connection)
        {
            return connection != null && !IsGroupType(connection) && !IsCredentialType(connection) && IsSessionType(connection.ConnectionType);
        }

        /// <summary>
        /// A folder: one that an entry stands for, or (unless left out) a virtual one that only entries' paths name.
        /// </summary>
        public static bool IsGroupType(Connection connection, bool includeVirtual = true)
        {
            return connection != null && (connection.ConnectionType == ConnectionType.Group || (includeVirtual && connection.ConnectionType == ConnectionType.VirtualGroup));
        }

        public static bool IsCredentialType(Connection connection)
        {
            return connection != null && (connection.ConnectionType == ConnectionType.Credential || connection.ConnectionType == ConnectionType.CredentialEntry);
        }

        public static bool IsDataEntryType(Connection connection)
        {
            return connection?.ConnectionType == ConnectionType.DataEntry;
        }
    

        /// <summary>
        /// A credential entry of the default kind (its own user name and password).
        /// </summary>
        public static bool IsDefaultCredentialType(Connection connection, bool includeEmpty)
        {
            return connection != null && IsCredentialType(connection) && (connection.Credentials.CredentialType == CredentialResolverConnectionType.Default || (includeEmpty && connection.Credentials.CredentialType == CredentialResolverConnectionType.Undefined));
        }

        public static bool IsPlaylistType(Connection connection, bool includeVirtual)
        {
            return connection != null && connection.ConnectionType == ConnectionType.PlayList;
        }
}
}
