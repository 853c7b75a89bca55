/*
 * Presents connection-string helpers as a named, instantiable service with no state of its own.
 * Each lookup and conversion forwards straight to the static ConnectionStringManager, so how
 * display names map to provider and source types, and how parameters are read from or rewritten in
 * a string, is decided entirely by that manager.
 */
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ConnectionStringService : IConnectionStringService
    {
        public ConnectionStringService()
        {
        }

        /// <summary>
        /// These arrays come straight from the manager's properties, and the display names they
        /// hold are the strings the name-to-type lookups below accept.
        /// </summary>
        public string[] DataProviderDisplayNames => ConnectionStringManager.DataProviderDisplayNames;
        
        public string[] DataSourceDisplayNames => ConnectionStringManager.DataSourceDisplayNames;
        
        public string[] PasswordParamNames => ConnectionStringManager.PasswordParamNames;
        
        public string[] UserIdParamNames => ConnectionStringManager.UserIdParamNames;
        
        public string ServiceName => "ConnectionStringService";

        public string GetDataProviderDisplayNameFromType(ConnectionStringDataProviderType providerType)
        {
            return ConnectionStringManager.GetDataProviderDisplayNameFromType(providerType);
        }

        public ConnectionStringDataProviderType GetDataProviderTypeFromDisplayName(string displayName)
        {
            return ConnectionStringManager.GetDataProviderTypeFromDisplayName(displayName);
        }

        /// <summary>
        /// Narrows the provider display names to those the manager associates with the given data
        /// source type.
        /// </summary>
        public string[] GetDataProvidersDisplayNamesFromDataSource(ConnectionStringDataSourceType dataSourceType)
        {
            return ConnectionStringManager.GetDataProvidersDisplayNamesFromDataSource(dataSourceType);
        }

        public string GetDataSourceDisplayNameFromType(ConnectionStringDataSourceType sourceType)
        {
            return ConnectionStringManager.GetDataSourceDisplayNameFromType(sourceType);
        }

        public ConnectionStringDataSourceType GetDataSourceTypeFromDisplayName(string displayName)
        {
            return ConnectionStringManager.GetDataSourceTypeFromDisplayName(displayName);
        }

        /// <summary>
        /// The PasswordParamNames or UserIdParamNames arrays fit this parameter, letting a caller
        /// look up a value under any of several accepted names.
        /// </summary>
        public string GetParamValueFromConnectionString(string connectionString, IEnumerable<string> paramNames)
        {
            return ConnectionStringManager.GetParamValueFromConnectionString(connectionString, paramNames);
        }

        /// <summary>
        /// Returns the rewritten string instead of changing the input; providerType goes to the
        /// manager along with the names and value.
        /// </summary>
        public string UpdateConnectionStringToNewValue(string connectionString, string[] paramNames, string newValue, ConnectionStringDataProviderType providerType)
        {
            return ConnectionStringManager.UpdateConnectionStringToNewValue(connectionString, paramNames, newValue, providerType);
        }
    }
}
