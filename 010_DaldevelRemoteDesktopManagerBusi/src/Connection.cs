namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source (session, credential, document, folder...).
    /// </summary>
    public class Connection
    {
        public bool LocalTemplate { get; set; }

        /// <summary>
        /// The private key that the entry signs in with, if it has its own.
        /// </summary>
        public DataPrivateKey PrivateKey { get; set; }
    }
}
