namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The private key that a kind of session (terminal, FTP, PuTTY, SCP, WebDAV) logs on with.
    /// </summary>
    public class PrivateKeySettings
    {
        public DataPrivateKey PrivateKey { get; set; }

        public DataPrivateKey ToPrivateKey() => PrivateKey;

        public void SetPrivateKey(DataPrivateKey key) => PrivateKey = key;
    }
}
