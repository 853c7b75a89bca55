using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The rights that the signed-in user's roles give on a data source.
    /// </summary>
    public class SecurityRole
    {
        public HashSet<SecurityRoleDataSourceRight> Rights { get; } = new HashSet<SecurityRoleDataSourceRight>();

        public bool HasAccess(SecurityRoleDataSourceRight right)
        {
            return Rights.Contains(right);
        }

        public bool IsAdministrator { get; set; } = true;

        /// <summary>
        /// The user is one of the roles or users named (separated by semicolons).
        /// </summary>
        public bool UserHasRole(string roles, string userID, string userName, bool allowEmpty)
        {
            var names = (roles ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return names.Length == 0 ? allowEmpty : Array.Exists(names, n => string.Equals(n, userName, StringComparison.OrdinalIgnoreCase) || string.Equals(n, userID, StringComparison.OrdinalIgnoreCase));
        }
    }
}
