namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How the main window shows the entries: the standard window, or reduced to the tray.
    /// </summary>
    public enum ViewMode
    {
        Standard,
        Tray,
    }
}
