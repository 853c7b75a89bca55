namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a synchronizer takes the host of the entries it makes.
    /// </summary>
    public enum SyncHostSource
    {
        Manual,
        DefaultAdapter
    }
}
