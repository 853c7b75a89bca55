using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Finds the credentials that an entry logs on with: here, those the entry keeps.
    /// </summary>
    public class CredentialResolver(ConnectionEngine engine, CredentialsConnection credentials)
    {
        public ConnectionEngine Engine => engine;

        public bool CanUseInsecure { get; set; }

        public bool CanUsePassword { get; set; } = true;

        public bool CanViewPassword { get; set; } = true;

        public string Description { get; set; }

        public virtual string Domain => credentials.Domain;

        public OTPInfo OTPInfo => string.IsNullOrEmpty(credentials.OTPKey) ? null : new OTPInfo { Key = credentials.OTPKey };

        public virtual string Password => credentials.Password;

        public string UPN { get; set; }

        public virtual string UserName => credentials.UserName;

        /// <summary>
        /// Whether the user is asked for the credentials when the entry opens.
        /// </summary>
        public virtual bool HasPromptForCredentials(Connection connection) => credentials.PromptForCredential || credentials.PromptForPassword;
    

        /// <summary>
        /// Resolves the credentials for the entry; the resolver reads the credentials it was given, nothing to fetch.
        /// </summary>
        public virtual void Execute(Connection connection, Connection source, CredentialResolveParameters parameters)
        {
        }
}
}
