namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The local key that encrypts the sensitive options; made once, on the first start.
    /// </summary>
    public class OptionEncryption
    {
        public byte[] LocalKeyStored { get; set; }

        /// <summary>
        /// The hash of the application password (or the integrated-security flag) that unlocks the app.
        /// </summary>
        public byte[] Hash { get; set; }

        /// <summary>
        /// The local key is stored encrypted under the application password's master key.
        /// </summary>
        public bool IsEncryptedByLock { get; set; }
    }
}
