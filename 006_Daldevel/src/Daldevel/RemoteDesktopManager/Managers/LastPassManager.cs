using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using PasswordManagerAccess.LastPass;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The LastPass vault that a credential entry signs in to, read once and kept for the session.
    /// </summary>
    public static class LastPassManager
    {
        private static Account[] accounts;

        public static bool IsInitialized => accounts != null;

        public static IEnumerable<Account> AccountList()
        {
            return accounts ?? Enumerable.Empty<Account>();
        }

        /// <summary>
        /// Signs in with the entry's user name and password and reads the vault; a refusal is shown and leaves no vault.
        /// </summary>
        public static void Init(ConnectionEngine engine, CredentialsConnection credentialsConnection)
        {
            accounts = PasswordManagerVaults.Open("LastPass", () => Vault.Open(credentialsConnection.UserName, credentialsConnection.Password).Accounts);
        }

        /// <summary>
        /// The vault's account that the entry names (by ID or name); without a window nobody picks another one.
        /// </summary>
        public static Account SelectLastPassEntry(ConnectionEngine engine, CredentialsConnection credentialConnection)
        {
            if (!IsInitialized)
            {
                Init(engine, credentialConnection);
            }

            return PasswordManagerVaults.Find(AccountList(), credentialConnection.SearchString);
        }

        public static bool TryGetItem(string accountId, out Account account)
        {
            account = AccountList().FirstOrDefault(a => a.Id == accountId);
            return account != null;
        }
    }
}
