namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How the credentials of an entry are looked up: resolved or as stored, and for what they are used.
    /// </summary>
    public class CredentialResolveParameters
    {
        public CredentialResolveParameters()
        {
        }

        public CredentialResolveParameters(Connection connection)
        {
        }

        public CredentialResolveParameters(CredentialResolveParameters parameters, Connection connection)
        {
            CredentialResolveMode = parameters.CredentialResolveMode;
            Destination = parameters.Destination;
        }

        public CredentialResolveMode CredentialResolveMode { get; set; }

        public CredentialRepositoryDestination Destination { get; set; }

        public string CredentialConnectionID { get; set; }

        public string CredentialRepositoryID { get; set; }

        public string PrivateVaultSearchString { get; set; }

        /// <summary>
        /// A one-time password that asks the user for its value is not asked for.
        /// </summary>
        public bool DontResolveDynamicPromptForOTP { get; set; }
    }
}
