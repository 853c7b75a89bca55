namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the CyberArk Central Credential Provider is asked: the server, the application and the account's place.
    /// </summary>
    public class CyberArkAimParameter
    {
        public string AppID { get; set; }

        /// <summary>
        /// The thumbprint of the keychain's client certificate that the application signs in with, if any.
        /// </summary>
        public string CertificateThumbprint { get; set; }

        public string Folder { get; set; }

        /// <summary>
        /// The server's address (https://host).
        /// </summary>
        public string Host { get; set; }

        public string Object { get; set; }

        public string Safe { get; set; }
    }
}
