namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The image that an entry of the system vault's images holds, with its MD5.
    /// </summary>
    public class ConnectionCustomImage
    {
        public byte[] Image { get; set; }

        public string ImageMD5 { get; set; }
    }
}
