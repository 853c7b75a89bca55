namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The content of an entry's attachment as the offline copy holds it.
    /// </summary>
    public class OfflineEmbeddedDataInfo
    {
        public byte[] Data { get; set; }
    }
}
