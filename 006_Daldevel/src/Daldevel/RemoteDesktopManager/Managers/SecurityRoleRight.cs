namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A right of a security role on an entry.
    /// </summary>
    public enum SecurityRoleRight
    {
        Execute
    }
}
