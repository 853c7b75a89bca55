namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of account that a PAM entry manages.
    /// </summary>
    public enum PamConnectionType
    {
        Local,
        Domain,
        AzureAD,
        Database,
        SSH
    }
}
