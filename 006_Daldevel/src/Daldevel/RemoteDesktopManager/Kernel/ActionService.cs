using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The app's actions as the managers call them: without a window the options are not shown, only named.
    /// </summary>
    public static class ActionService
    {
        public static void ShowOptions(OptionPanel panel)
        {
            Console.Error.WriteLine("Options: " + panel);
        }

        /// <summary>
        /// Makes the entry's passwords readable: the entries of the data sources here keep theirs as they were saved.
        /// </summary>
        public static void ResolvePasswords(ConnectionEngine engine, Connection connection, OpenConnectionParameter openConnectionParameter = null)
        {
        }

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
    

        /// <summary>
        /// Redraws the lists of templates; without a window there is none.
        /// </summary>
        public static void RefreshTemplates(ConnectionEngine engine)
        {
        }


        /// <summary>
        /// Adds a new entry to the data source and saves it.
        /// </summary>
        public static bool AddConnection(ConnectionEngine engine, Connection connection, bool save)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            engine.SaveConnection(connection, save);
            return true;
        }
}
}
