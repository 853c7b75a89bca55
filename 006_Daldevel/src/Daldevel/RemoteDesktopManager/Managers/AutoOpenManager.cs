namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The entries that the app opens by itself (from the command line); with /Close the app quits when they are done.
    /// </summary>
    public static class AutoOpenManager
    {
        public static bool CloseOnDisconnnect { get; set; }
    }
}
