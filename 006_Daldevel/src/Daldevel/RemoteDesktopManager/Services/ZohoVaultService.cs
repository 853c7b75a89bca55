/*
 * Exposes Zoho Vault access behind IZohoVaultService by forwarding each call unchanged to the
 * static ZohoVaultManager. It holds no fields, so any vault state belongs to ZohoVaultManager.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using PasswordManagerAccess.ZohoVault;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ZohoVaultService : IZohoVaultService
    {
        public string ServiceName => nameof(ZohoVaultService);

        /// <summary>
        /// region defaults to US here, so callers in other regions must pass it explicitly.
        /// </summary>
        public Account GetAccount(ConnectionEngine engine, string accountId, string username, string password, string passphrase, ZohoVaultRegion region = ZohoVaultRegion.US)
        {
            return ZohoVaultManager.GetAccount(engine, accountId, username, password, passphrase, region);
        }

        public Account[] GetAccounts()
        {
            return ZohoVaultManager.GetAccounts();
        }

        public bool InitializeVault(ConnectionEngine engine, string username, string password, string passphrase, ZohoVaultRegion region = ZohoVaultRegion.US)
        {
            return ZohoVaultManager.InitializeVault(engine, username, password, passphrase, region);
        }
    }
}
