using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The sessions shown in the app's window, as the managers call them: with no window, no entry has one.
    /// </summary>
    public static class EmbeddedViewService
    {
        public static IEmbeddedView GetEmbeddedView(Connection connection) => null;

        /// <summary>
        /// How many sessions are open in tabs; without a window none is.
        /// </summary>
        public static int ConnectionCount => 0;
    }
}
