namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether a document is copied into the offline copy; Default follows the data source.
    /// </summary>
    public enum SynchronizeDocumentToOfflineMode
    {
        Default,
        Sync,
        DoNotSync
    }
}
