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
    }
}
