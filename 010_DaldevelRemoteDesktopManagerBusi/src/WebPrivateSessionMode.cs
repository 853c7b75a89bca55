namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether a web entry opens in a private browsing session (Default: as the options say).
    /// </summary>
    public enum WebPrivateSessionMode
    {
        Default,
        On,
        Off,
        OffAndClearHistory
    }
}
