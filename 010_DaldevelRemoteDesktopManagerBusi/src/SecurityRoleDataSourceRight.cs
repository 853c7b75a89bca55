namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The rights a role may give on a data source.
    /// </summary>
    public enum SecurityRoleDataSourceRight
    {
        ManageCustomImages,
        TemplateShared,
    }
}
