using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The families of entry kinds: folders, credentials, data entries and sessions (what opens a connection).
    /// </summary>
    public static class ConnectionDefinitionManager
    {
        private static readonly ConnectionType[] notSessionTypes =
        {
            ConnectionType.Contact, ConnectionType.Document, ConnectionType.Note, ConnectionType.PAM,
            ConnectionType.Synchronizer, ConnectionType.SynchronizerGroup
        };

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

        public static bool IsSessionType(Connection connection)
        {
            return connection != null && !IsGroupType(connection) && !IsCredentialType(connection) && !IsDataEntryType(connection)
                && !notSessionTypes.Contains(connection.ConnectionType);
        }
    }
}
