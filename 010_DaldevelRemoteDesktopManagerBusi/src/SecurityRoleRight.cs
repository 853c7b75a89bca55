namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A right of a security role on the entries: adding, executing (opening), synchronizing.
    /// </summary>
    public enum SecurityRoleRight
    {
        Add,
        Execute,
        Sync
    }
}
