using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionManager
    {
        /// <summary>
        /// The data source in use.
        /// </summary>
        public static Business.DataSources.BaseConnectionDataSource DataSource => EngineCurrencyManager.DataSourceEngine?.DataSource;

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
    }
}
