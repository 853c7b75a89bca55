using PasswordManagerAccess.Bitwarden;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public partial class BitwardenSynchronizer
    {
        /// <summary>
        /// The vault's logins that the synchronizer entry takes: all of them when it names no folder or collection,
        /// else those in one of its folders (or below) or in one of its collections.
        /// </summary>
        private Account[] FilterAccounts(SyncConnection syncConnection)
        {
            var accounts = this.BitwardenManager.GetAccounts() ?? [];
            if (SyncAll(syncConnection))
            {
                return accounts;
            }

            return accounts.Where(a =>
                syncConnection.BitwardenFolders.Any(f => string.Equals(a.Folder, f, StringComparison.OrdinalIgnoreCase) || a.Folder.StartsWith(f + "/", StringComparison.OrdinalIgnoreCase))
                || a.CollectionIds.Any(syncConnection.BitwardenCollectionIDs.Contains)).ToArray();
        }
    }
}
