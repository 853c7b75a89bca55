/*
 * Exposes LastPass account access through ILastPassService by delegating every member to the
 * static LastPassManager, so the session, its initialized flag and the account data all live in
 * the manager and are shared by every instance. IsInitialized is read fresh on each access, so it
 * reflects an Init call made through any path.
 */
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class LastPassService : ILastPassService
    {
        public bool IsInitialized => LastPassManager.IsInitialized;
        public string ServiceName => "LastPassService";

        public IEnumerable<PasswordManagerAccess.LastPass.Account> AccountList() 
            => LastPassManager.AccountList();

        public void Init(ConnectionEngine engine, CredentialsConnection credentialsConnection) 
            => LastPassManager.Init(engine, credentialsConnection);
        
        public PasswordManagerAccess.LastPass.Account SelectLastPassEntry(ConnectionEngine engine, CredentialsConnection credentialConnection) 
            => LastPassManager.SelectLastPassEntry(engine, credentialConnection);
        
        /// <summary>
        /// Follows the Try pattern: the bool result and the out account both come straight from the
        /// manager.
        /// </summary>
        public bool TryGetItem(string accountId, out PasswordManagerAccess.LastPass.Account account) 
            => LastPassManager.TryGetItem(accountId, out account);
    }
}
