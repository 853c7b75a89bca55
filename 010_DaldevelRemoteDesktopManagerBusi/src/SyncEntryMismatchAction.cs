namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a synchronizer does with an entry it made before and no longer finds at the source.
    /// </summary>
    public enum SyncEntryMismatchAction
    {
        None,
        Delete,
        Move,
        Expire
    }
}
