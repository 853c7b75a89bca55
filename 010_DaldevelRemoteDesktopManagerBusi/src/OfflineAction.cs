namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an entry's save does to the data source's offline copy.
    /// </summary>
    public enum OfflineAction
    {
        None,
        Create,
        New,
        Update
    }
}
