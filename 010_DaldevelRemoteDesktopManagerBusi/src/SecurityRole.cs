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
    }
}
