namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ApplicationToolManager
    {
        /// <summary>
        /// Adds the tools that the app brings with it; this platform brings none.
        /// </summary>
        public static void AddDefaultApplicationTools()
        {
        }
    }
}
