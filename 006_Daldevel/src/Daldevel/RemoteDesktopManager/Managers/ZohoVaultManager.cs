using System;
using Daldevel.RemoteDesktopManager.Business;
using PasswordManagerAccess.ZohoVault;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The Zoho Vault that the user signed in to, read once and kept for the session.
    /// </summary>
    public static class ZohoVaultManager
    {
        private static Account[] accounts = Array.Empty<Account>();
        private static string signedInUser;

        /// <summary>
        /// The account of the user's vault (signing in first when another user's vault, or none, is open); null when
        /// the vault has no such account or refuses the user.
        /// </summary>
        public static Account GetAccount(ConnectionEngine engine, string accountId, string username, string password, string passphrase, ZohoVaultRegion region = ZohoVaultRegion.US)
        {
            if (signedInUser != username && !InitializeVault(engine, username, password, passphrase, region))
            {
                return null;
            }

            return PasswordManagerVaults.Find(accounts, accountId);
        }

        public static Account[] GetAccounts()
        {
            return accounts;
        }

        public static bool InitializeVault(ConnectionEngine engine, string username, string password, string passphrase, ZohoVaultRegion region = ZohoVaultRegion.US)
        {
            var opened = PasswordManagerVaults.Open("Zoho Vault", () => Vault.Open(new Credentials(username, password, passphrase), GetDomain(region)).Accounts);
            accounts = opened ?? Array.Empty<Account>();
            signedInUser = opened == null ? null : username;
            return opened != null;
        }

        private static string GetDomain(ZohoVaultRegion region)
        {
            switch (region)
            {
                case ZohoVaultRegion.EU:
                    return "eu";
                case ZohoVaultRegion.IN:
                    return "in";
                case ZohoVaultRegion.AU:
                    return "com.au";
                case ZohoVaultRegion.CN:
                    return "com.cn";
                default:
                    return "com";
            }
        }
    }
}
