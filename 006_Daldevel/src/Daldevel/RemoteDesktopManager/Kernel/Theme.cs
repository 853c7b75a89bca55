namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The appearance of the app's window.
    /// </summary>
    public enum Theme
    {
        Light,
        Dark,
    }
}
