namespace Daldevel.RemoteDesktopManager.Icons
{
    /// <summary>
    /// The color of a warning's icon in the HTML overview.
    /// </summary>
    public enum WarningStateColor
    {
        Info,
        Warning
    }
}
