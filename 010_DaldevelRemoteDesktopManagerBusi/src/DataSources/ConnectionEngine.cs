using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// Works on the entries of one data source, with the settings that the data source shares.
    /// </summary>
    public class ConnectionEngine
    {
        public BaseConnectionDataSource DataSource { get; set; }

        public Dictionary<string, string> SharedSettings { get; } = new Dictionary<string, string>();
    }
}
