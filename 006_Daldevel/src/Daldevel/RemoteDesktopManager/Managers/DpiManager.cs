namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The scale of the screen: macOS draws in points, so the application works at 100 %.
    /// </summary>
    public static class DpiManager
    {
        public static int ScalePercent => 100;

        public const int DefaultDpi = 96;

        public static int ScaleSize(int size, int? deviceDpi = null)
        {
            return deviceDpi == null ? size : size * deviceDpi.Value / DefaultDpi;
        }
    }
}
