using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Works on the entries of one data source, with the settings that the data source shares.
    /// </summary>
    public class ConnectionEngine
    {
        public BaseConnectionDataSource DataSource { get; set; }

        public Dictionary<string, string> SharedSettings { get; } = new Dictionary<string, string>();

        public DataSourceContext Context { get; } = new DataSourceContext();

        public DataSourceSettings DataSourceSettings => Context.DataSourceSettings;

        /// <summary>
        /// The engine works on the offline copy of its data source.
        /// </summary>
        public bool IsOffline { get; set; }
    }
}
