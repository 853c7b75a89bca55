namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How a menu shortcut is set: as the application defines it, as the user changed it, or turned off.
    /// </summary>
    public enum ApplicationShortcutMode
    {
        Default,
        Custom,
        Disabled,
    }
}
