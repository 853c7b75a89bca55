namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The security part of an entry.
    /// </summary>
    public class ConnectionSecurity
    {
        public SynchronizeDocumentToOfflineMode SynchronizeDocumentToOfflineMode { get; set; }
    }
}
