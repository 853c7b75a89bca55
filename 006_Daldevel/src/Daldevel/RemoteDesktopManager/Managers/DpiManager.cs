namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The scale of the screen: macOS draws in points, so the application works at 100 %.
    /// </summary>
    public static class DpiManager
    {
        public static int ScalePercent => 100;
    }
}
