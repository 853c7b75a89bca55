/*
 * Keeps the catalog of data source types in the static DataSourceTypeManager. Types are added with
 * RegisterDataSource, looked up by name with FindType and listed through DataSourceTypes, so a
 * registration made through any instance is visible to all.
 */
using System;

using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class DataSourceTypeService : IDataSourceTypeService
    {
        public BaseConnectionDataSource[] DataSourceTypes => DataSourceTypeManager.DataSourceTypes;

        public string ServiceName => "DataSourceTypeService";

        public Type FindType(string name)
        {
            return DataSourceTypeManager.FindType(name);
        }

        public void RegisterDataSource(BaseConnectionDataSource dataSource)
        {
            DataSourceTypeManager.RegisterDataSource(dataSource);
        }

        public void SetDefaultSettings(BaseConnectionDataSource dataSource)
        {
            DataSourceTypeManager.SetDefaultSettings(dataSource);
        }
    }
}
