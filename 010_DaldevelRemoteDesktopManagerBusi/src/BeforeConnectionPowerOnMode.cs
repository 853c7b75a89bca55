namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How the machine of an entry is powered on before the session opens.
    /// </summary>
    public enum BeforeConnectionPowerOnMode
    {
        None,
        WakeOnLAN
    }
}
