namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// An administrator's policy on one of the user's options: none (the option decides), forced on, or denied.
    /// </summary>
    public enum PolicyValue
    {
        Default,
        Force,
        Deny,
    }
}
