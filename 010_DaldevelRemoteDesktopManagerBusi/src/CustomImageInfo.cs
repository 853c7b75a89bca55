namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An image the user chose: the bytes as the entry held them.
    /// </summary>
    public class CustomImageInfo
    {
        public byte[] OriginalByteArray { get; set; }
    }
}
