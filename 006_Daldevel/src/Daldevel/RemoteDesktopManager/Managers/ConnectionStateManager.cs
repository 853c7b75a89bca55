using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The states of the entries (online, opened) that the entry list shows.
    /// </summary>
    public static class ConnectionStateManager
    {
        /// <summary>
        /// The automatic refresh, at the interval of the options: the entry list shows the states anew.
        /// </summary>
        public static void TickAutoRefresh()
        {
            UIService.RefreshView();
        }
    }
}
