namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The local key that encrypts the sensitive options; made once, on the first start.
    /// </summary>
    public class OptionEncryption
    {
        public byte[] LocalKeyStored { get; set; }
    }
}
