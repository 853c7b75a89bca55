using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The user's actions on entries as the managers call them.
    /// </summary>
    public static class ActionService
    {
        /// <summary>
        /// Reads the entries of the engine's data source again.
        /// </summary>
        public static void RefreshConnections(ConnectionEngine engine)
        {
            if (engine.DataSource is XmlConnectionDataSource xml)
            {
                engine.Connections.Clear();
                engine.Connections.AddRange(xml.LoadConnections());
                engine.DataSource.IsLogged = true;
            }
        }

        public static bool CanViewPassword(ConnectionEngine engine, Connection connection, bool showMessage)
        {
            return engine.Security.CanCopyPassword(connection);
        }

        /// <summary>
        /// Shows the entry's password; without a window it is not shown.
        /// </summary>
        public static void ViewPassword(ConnectionEngine engine, Connection connection)
        {
        }

        /// <summary>
        /// Opens the entry's session. The session kinds (ConnectionTypeManager) are not in the build yet: the request is logged.
        /// </summary>
        public static void OpenConnection(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter)
        {
            LogManager.LogDebug($"Open {connection.Name} ({connection.ID}) {parameter.Mode}");
        }
    }
}
