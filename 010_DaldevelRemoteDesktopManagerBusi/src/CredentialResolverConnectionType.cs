namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a credential entry: a user name and password, a key, a connection string, or a lookup elsewhere.
    /// </summary>
    public enum CredentialResolverConnectionType
    {
        Undefined,
        Unknown,
        None,
        Default,
        PrivateKey,
        ConnectionString,
        CurrentConnectionCredential,
        Script,
        SSHCertificateManagement
    }
}
