using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The kind of credential picked in the credential-type selector.
    /// </summary>
    public class CredentialTypeResult : ICredentialTypeResult
    {
        public bool Canceled { get; set; }

        public CredentialResolverConnectionType CredentialType { get; set; }

        public string ConnectionSubType { get; set; }
    }
}
