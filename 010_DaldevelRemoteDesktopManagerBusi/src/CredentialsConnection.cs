namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credentials of an entry.
    /// </summary>
    public class CredentialsConnection
    {
        public string Domain { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
        public string ConnectionSubType { get; set; }

        public CredentialResolverConnectionType CredentialType { get; set; }

        public string AccountID { get; set; }

        /// <summary>
        /// The API token, or the ID of a token kept on this computer.
        /// </summary>
        public string ApiToken { get; set; }

        /// <summary>
        /// The server's address (https://host:port).
        /// </summary>
        public string Host { get; set; }

        public string ResourceID { get; set; }

        /// <summary>
        /// The ID or the name of the secret that the entry reads.
        /// </summary>
        public string SearchString { get; set; }

        public DataConnectionString ConnectionString { get; set; }

        public string OTPKey { get; set; }

        public string OTPQRCodeAccountName { get; set; }

        public string OTPQRCodeApplicationName { get; set; }

        public int OTPTimeStep { get; set; } = 30;

        public OTPCodeSize OTPCodeSize { get; set; }

        public OTPHashAlgorithm OTPHashAlgorithm { get; set; }

        public DataPrivateKey PrivateKey { get; set; }

        public bool PromptForCredential { get; set; }

        public bool PromptForPassword { get; set; }
    

        public DataPrivateKey ToPrivateKey() => PrivateKey;

        public void FromOTPInfo(OTPInfo otp)
        {
            OTPKey = otp.Key;
            OTPTimeStep = otp.TimeStep;
        }
}
}
