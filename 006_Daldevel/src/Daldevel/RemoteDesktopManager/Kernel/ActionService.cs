using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The action service as the managers call it.
    /// </summary>
    public static class ActionService
    {
        /// <summary>
        /// Makes the entry's passwords readable: the entries of the data sources here keep theirs as they were saved.
        /// </summary>
        public static void ResolvePasswords(ConnectionEngine engine, Connection connection, OpenConnectionParameter openConnectionParameter = null)
        {
        }
    }
}
