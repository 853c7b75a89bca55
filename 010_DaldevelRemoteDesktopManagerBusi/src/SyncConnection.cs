namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a synchronizer entry: what it synchronizes with.
    /// </summary>
    public class SyncConnection
    {
        public string ConnectionSubType { get; set; }

        public SyncConnectionType SyncType { get; set; }
    }
}
