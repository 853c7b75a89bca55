using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.Hub.Core
{
    /// <summary>
    /// How the app's entries and the Hub's types map onto each other.
    /// </summary>
    public static class ExtensionUtils
    {
        /// <summary>
        /// The Hub's kind of entry for an app entry: each app entry type is stored as a connection entry.
        /// </summary>
        public static EntryType ToEntryType(this ConnectionType connectionType)
        {
            return EntryType.Connection;
        }

        public static bool IsShared(this VaultType vaultType)
        {
            return vaultType != VaultType.Personal;
        }

        /// <summary>
        /// The PAM metadata that the Hub keeps in clear for a PAM entry; null for other entries.
        /// </summary>
        public static PamEntryMetadata ToPAMEntryMetada(this Connection connection)
        {
            return connection.ConnectionType == ConnectionType.PAM ? new PamEntryMetadata { PamType = (int)connection.PAM.PamType } : null;
        }
    }
}
