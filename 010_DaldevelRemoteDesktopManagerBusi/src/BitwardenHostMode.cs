namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The Bitwarden server: the US or EU cloud, or one at a custom address.
    /// </summary>
    public enum BitwardenHostMode
    {
        Default,
        EU,
        Custom
    }
}
