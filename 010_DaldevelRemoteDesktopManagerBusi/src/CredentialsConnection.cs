namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credential part of an entry: its kind.
    /// </summary>
    public class CredentialsConnection
    {
        public string ConnectionSubType { get; set; }

        public CredentialResolverConnectionType CredentialType { get; set; }
    }
}
