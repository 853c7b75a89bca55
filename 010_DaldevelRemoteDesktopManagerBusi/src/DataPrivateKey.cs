namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A private key (PEM) that an entry signs in with, and its pass phrase.
    /// </summary>
    public class DataPrivateKey
    {
        public string PrivateKey { get; set; }

        public string PrivateKeyPassPhrase { get; set; }

        /// <summary>
        /// Prompting for the pass phrase stays off until this is set to true.
        /// </summary>
        public bool PrivateKeyPromptForPassPhrase { get; set; }
    }
}
