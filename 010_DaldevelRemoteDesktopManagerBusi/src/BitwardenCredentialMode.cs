namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of Bitwarden items a credential entry lists.
    /// </summary>
    public enum BitwardenCredentialMode
    {
        Default,
        SshKey
    }
}
