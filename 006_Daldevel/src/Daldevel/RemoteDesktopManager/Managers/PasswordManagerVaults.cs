using System;
using System.Collections.Generic;
using System.Linq;
using PasswordManagerAccess.Common;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What the password managers' vaults share: opening one, and finding an account by ID or name.
    /// </summary>
    internal static class PasswordManagerVaults
    {
        /// <summary>
        /// The vault's accounts; null, once the error is logged and shown, when the service refuses or cannot be reached.
        /// </summary>
        public static T[] Open<T>(string service, Func<T[]> open)
        {
            try
            {
                return open();
            }
            catch (BaseException ex)
            {
                LogManager.LogError($"{service}: {ex.Message}");
                Kernel.UIService.ShowErrorMessage($"{service}: {ex.Message}");
                return null;
            }
        }

        public static T Find<T>(IEnumerable<T> accounts, string idOrName) where T : VaultAccount
        {
            return accounts.FirstOrDefault(a => a.Id == idOrName) ?? accounts.FirstOrDefault(a => string.Equals(a.Name, idOrName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
