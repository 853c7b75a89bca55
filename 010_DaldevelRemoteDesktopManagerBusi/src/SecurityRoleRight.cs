namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A right that a security role grants on an entry.
    /// </summary>
    public enum SecurityRoleRight
    {
        Add,
        Execute,
        Sync
    }
}
