namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How deep an Active Directory search goes under its container.
    /// </summary>
    public enum ActiveDirectorySearchScope
    {
        Subtree,
        Base
    }
}
