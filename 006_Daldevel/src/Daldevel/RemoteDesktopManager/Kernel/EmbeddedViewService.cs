namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The sessions opened in the application's own tabs, as the managers call it.
    /// </summary>
    public static class EmbeddedViewService
    {
        /// <summary>
        /// How many sessions are open in tabs; without a window none is.
        /// </summary>
        public static int ConnectionCount => 0;
    }
}
