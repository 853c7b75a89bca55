namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A credential entry that signs in to a password manager or a credential server, and names the secret it reads
    /// there.
    /// </summary>
    public class CredentialsConnection
    {
        public string AccountID { get; set; }

        /// <summary>
        /// The API token, or the ID of a token kept on this computer.
        /// </summary>
        public string ApiToken { get; set; }

        /// <summary>
        /// The server's address (https://host:port).
        /// </summary>
        public string Host { get; set; }

        public string Password { get; set; }

        public string ResourceID { get; set; }

        /// <summary>
        /// The ID or the name of the secret that the entry reads.
        /// </summary>
        public string SearchString { get; set; }

        public string UserName { get; set; }
    }
}
