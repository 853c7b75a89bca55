namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A right of a security role on the data source itself.
    /// </summary>
    public enum SecurityRoleDataSourceRight
    {
        TemplateShared,
        ManageCustomImages
    }
}
