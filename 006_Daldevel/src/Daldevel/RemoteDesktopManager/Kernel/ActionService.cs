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
        /// Reads the entries of the engine's data source again: the system vault's images and the shared templates go to
        /// the global engine.
        /// </summary>
        public static void RefreshConnections(ConnectionEngine engine)
        {
            if (engine.DataSource is XmlConnectionDataSource xml)
            {
                var connections = xml.LoadConnections();
                var global = engine.GlobalEngine;
                engine.Connections.Clear();
                engine.Connections.AddRange(connections.Where(c => c.ConnectionType != ConnectionType.System_CustomImage && !c.SharedTemplate));
                global.Connections.Clear();
                global.Connections.AddRange(connections.Where(c => c.ConnectionType == ConnectionType.System_CustomImage));
                Array.ForEach(global.Templates, global.DeleteTemplate);
                Array.ForEach(connections.Where(c => c.SharedTemplate).ToArray(), global.SaveTemplate);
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
        /// Opens the entry's session (ConnectionManager.OpenConnection).
        /// </summary>
        public static void OpenConnection(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter)
        {
            ConnectionManager.OpenConnection(engine, connection, parameter, null);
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
        /// Makes the sub-entries entries of their own: they lose their parent and are saved.
        /// </summary>
        public static void UnParentSubConnections(ConnectionEngine engine, Connection[] connections)
        {
            foreach (var connection in connections)
            {
                connection.ParentID = null;
                engine.SaveConnection(connection, null, true, true, false);
            }
        }

        /// <summary>
        /// The password to type: the entries' passwords are decrypted when the data source loads them, so the value is
        /// the password itself.
        /// </summary>
        public static string ResolveSensitiveOrPassword(ConnectionEngine engine, string password)
        {
            return password;
        }

        /// <summary>
        /// Checks in what the entry checked out once its session closes; the entries of the data sources here are not
        /// checked out, so there is nothing to give back.
        /// </summary>
        public static void CheckInAutomatically(ConnectionEngine engine, Connection connection, ConnectionWatcher connectionWatcher)
        {
        }

        /// <summary>
        /// Runs a macro entry against an entry: its keystrokes are typed into the entry's session.
        /// </summary>
        public static void ExecuteMacroScriptTool(ConnectionEngine engine, Connection connection, Connection macroScriptConnection)
        {
            SendKeyManager.Send(engine, macroScriptConnection.Events.AfterConnectionTypingMacro, macroScriptConnection.Events.AfterConnectionTypingMacroDelayValue,
                macroScriptConnection.Events.AfterConnectionTypingMacroCommandDelayValue, connection, connection.AllowPasswordVariable);
        }

        /// <summary>
        /// Types the keystrokes of a macro entry.
        /// </summary>
        public static void ExecuteTypingMacro(ConnectionEngine engine, Connection macro)
        {
            if (macro != null)
                SendKeyManager.Send(engine, macro.Events.AfterConnectionTypingMacro, macro.Events.AfterConnectionTypingMacroDelayValue, macro.Events.AfterConnectionTypingMacroCommandDelayValue, macro);
        }

        public static void ResolveSensitivesAndPasswords(ConnectionEngine engine, Connection connection)
        {
            ResolvePasswords(engine, connection);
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

        /// <summary>
        /// Switches to the data source of that ID.
        /// </summary>
        public static void SelectDataSource(Guid id)
        {
            DataSourceManager.SelectDataSource(DataSourceManager.FindDataSource(id, true));
        }

        /// <summary>
        /// Closes the entry's open session and opens it again.
        /// </summary>
        public static void Reconnect(ConnectionEngine engine, Connection connection)
        {
            ConnectionManager.CloseConnection(engine, connection);
            ConnectionManager.OpenConnection(engine, connection, OpenConnectionMode.Normal);
        }
    }
}
