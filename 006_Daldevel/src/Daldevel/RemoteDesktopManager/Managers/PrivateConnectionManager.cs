using System.Text.RegularExpressions;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The user's private vault: its engine, and its entries found by name.
    /// </summary>
    public static class PrivateConnectionManager
    {
        public static ConnectionEngine Engine => EngineCurrencyManager.MainEngine?.UserEngine;

        public static PrivateSearchStringResult FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameters)
        {
            var vault = engine?.UserEngine ?? Engine;
            if (vault == null || string.IsNullOrEmpty(parameters?.SearchString))
            {
                return null;
            }

            var pattern = new Regex("^" + Regex.Escape(parameters.SearchString).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            var ids = vault.Connections
                .Where(c => (parameters.ConnectionTypes == null || parameters.ConnectionTypes.Length == 0 || parameters.ConnectionTypes.Contains(c.ConnectionType)) && pattern.IsMatch(c.Name ?? string.Empty))
                .Select(c => c.IDString)
                .ToList();
            return new PrivateSearchStringResult(parameters.SearchString, ids);
        }

        public static IEnumerable<Connection> GetConnections(ConnectionEngine engine)
        {
            return engine.UserEngine.Connections;
        }

        /// <summary>
        /// The window shows the private vault.
        /// </summary>
        public static bool IsCurrent => Engine != null && EngineCurrencyManager.CurrentUIEngine == Engine;

        /// <summary>
        /// Reads the private vault's entries again from its data source.
        /// </summary>
        public static void Refresh(ConnectionEngine engine)
        {
            var vault = engine?.UserEngine ?? Engine;
            if (vault?.DataSource is XmlConnectionDataSource xml)
            {
                vault.Connections.Clear();
                vault.Connections.AddRange(xml.LoadConnections());
            }
        }

        /// <summary>
        /// Lets the user pick one of the entries found; without a window the list's first row is the one picked.
        /// </summary>
        public static string SelectConnectionFromList(ConnectionEngine engine, List<string> connectionIDs, bool allowNone, bool showCredentials)
        {
            return connectionIDs?.FirstOrDefault();
        }
    }
}
