using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The actions on entries as the managers call them.
    /// </summary>
    public static class ActionService
    {
        /// <summary>
        /// Makes a sub-entry an entry of its own (in the folder it is shown in) and saves it.
        /// </summary>
        public static Connection[] UnParentConnection(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            connection.ParentID = null;
            engine.SaveConnection(connection, true);
            return new[] { connection };
        }
    }
}
