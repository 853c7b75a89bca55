using Daldevel.RemoteDesktopManager.Business;
namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionManager
    {
        /// <summary>
        /// The data source in use.
        /// </summary>
        public static Business.DataSources.BaseConnectionDataSource DataSource => EngineCurrencyManager.DataSourceEngine?.DataSource;

        /// <summary>
        /// Logs the engine's data source off; its entries stay away until it is refreshed.
        /// </summary>
        public static void Logoff(ConnectionEngine engine, bool silent)
        {
            engine.DataSource.IsLogged = false;
            if (!silent)
            {
                LogManager.LogDebug("ConnectionManager.Logoff: " + engine.DataSource.Name);
            }
        }

        /// <summary>
        /// Brings the engine back on its data source (logged on, online); true when that changed what it shows.
        /// </summary>
        public static bool RefreshConnections(ConnectionEngine engine)
        {
            if (engine.DataSource.IsLogged && !engine.IsOffline)
            {
                return false;
            }

            engine.DataSource.IsLogged = true;
            engine.IsOffline = false;
            return true;
        }

        public static string DataSourceID => DataSource?.ID.ToString() ?? string.Empty;

        public static Connection CreateConnectionInstance(ConnectionEngine engine, ConnectionType connectionType, bool isTemplate, bool isNew)
        {
            return new Connection { ConnectionType = connectionType };
        }

        /// <summary>
        /// The host name of an entry, without its port.
        /// </summary>
        public static string ExtractHostName(ConnectionEngine engine, Connection connection, bool resolve)
        {
            return ConnectionTypeManager.GetHost(engine, connection, resolve);
        }

        /// <summary>
        /// The data source's settings may leave kinds of entry out of its vaults.
        /// </summary>
        public static bool IsExcludedType(ConnectionEngine engine, IConnectionTypeDescriptor descriptor)
        {
            return engine.DataSourceSettings.ExcludedTypeIDs.Contains(descriptor.TypeID);
        }

        /// <summary>
        /// The entries of the current data source.
        /// </summary>
        public static Connection[] Connections => EngineCurrencyManager.CurrentEngine?.Connections.ToArray() ?? Array.Empty<Connection>();
    }
}
