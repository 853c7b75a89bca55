namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    /// <summary>
    /// What happens to a quick-connect entry when its session closes.
    /// </summary>
    public enum QuickConnectCloseAction
    {
        NoAction,
        SaveToVault,
        SaveCredentialsSeparately
    }
}
