using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The permissions of an entry.
    /// </summary>
    public class ConnectionSecurity
    {
        public SecurityRoleOverride RoleOverride { get; set; }

        public List<ConnectionPermission> Permissions { get; set; } = [];
    }
}
