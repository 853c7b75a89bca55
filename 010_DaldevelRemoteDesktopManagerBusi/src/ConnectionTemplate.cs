namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of an entry that serves as a template: where it is offered, the name and port its entries take,
    /// and who may use it.
    /// </summary>
    public class ConnectionTemplate
    {
        public string EntryName { get; set; }

        public string Folder { get; set; }

        public bool KeepTemplateNameOnUse { get; set; }

        public TemplatePortSource PortSource { get; set; }

        public bool UseCredentialsFromTemplate { get; set; }

        public bool UseInAdd { get; set; } = true;

        public bool UseInHostEntry { get; set; }

        public ConnectionPermission[] Permissions { get; set; } = new ConnectionPermission[0];

        /// <summary>
        /// The permission of a right (the roles that have it); the default when the template sets none.
        /// </summary>
        public ConnectionPermission GetPermissions(SecurityRoleRight right)
        {
            return Permissions.Length > (int)right && Permissions[(int)right] != null ? Permissions[(int)right] : new ConnectionPermission();
        }
    }
}
