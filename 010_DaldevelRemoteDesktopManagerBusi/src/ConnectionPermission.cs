namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One right on an entry and the roles that have it.
    /// </summary>
    public class ConnectionPermission
    {
        /// <summary>
        /// Takes the enum's first value until it is set.
        /// </summary>
        public SecurityRoleOverride Override { get; set; }

        public string Roles { get; set; }
    }
}
