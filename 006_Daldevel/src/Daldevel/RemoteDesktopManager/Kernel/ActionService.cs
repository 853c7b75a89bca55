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
    }
}
