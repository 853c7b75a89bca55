using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Brings entries saved by earlier versions to the current form.
    /// </summary>
    public static class MigrationConnectionManager
    {
        /// <summary>
        /// My personal credentials saved as a plain credential entry become a credential entry of the default kind;
        /// true when the entry changed (to be saved again).
        /// </summary>
        public static bool MigrateMyPersonnalCredentials(ConnectionEngine engine, Connection connection)
        {
            if (connection.ConnectionType != ConnectionType.Credential || connection.Credentials.CredentialType != CredentialResolverConnectionType.Undefined)
            {
                return false;
            }

            connection.Credentials.CredentialType = CredentialResolverConnectionType.Default;
            return true;
        }
    }
}
