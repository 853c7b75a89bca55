namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How far a data source may be used offline; a data source that allows a mode allows the ones before it.
    /// </summary>
    public enum OfflineMode
    {
        Forbidden,
        Manual,
        OfflineAdmin
    }
}
