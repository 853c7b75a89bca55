using System.Linq;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class DataSourceManager
    {
        /// <summary>
        /// The data sources that this computer knows, as the sensitive options hold them.
        /// </summary>
        public static BaseConnectionDataSource[] DataSources => OptionManager.OptionSensitive.DataSources;

        /// <summary>
        /// Data sources read from an older file: when none is the default one, the first becomes it.
        /// </summary>
        public static void MigrateDataSources(BaseConnectionDataSource[] dataSources)
        {
            if (dataSources.Length > 0 && !dataSources.Any(ds => ds.IsDefault))
                dataSources[0].IsDefault = true;
        }
    }
}
