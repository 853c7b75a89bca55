namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a folder entry.
    /// </summary>
    public enum GroupConnectionType
    {
        Unknown,
        Normal,
        SqlServer
    }
}
