namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The colours that the application's windows are drawn in.
    /// </summary>
    public enum WindowsUITheme
    {
        Light,
        Dark,
    }
}
