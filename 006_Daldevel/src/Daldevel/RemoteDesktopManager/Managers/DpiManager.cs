namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Scales sizes in points to a screen's pixels (96 dots per inch is one pixel per point).
    /// </summary>
    public static class DpiManager
    {
        public const int DefaultDpi = 96;

        public static int ScaleSize(int size, int? deviceDpi = null)
        {
            return deviceDpi == null ? size : size * deviceDpi.Value / DefaultDpi;
        }
    }
}
