/*
 * Fronts the static DataSourceManager: every property except ServiceName and one flag reads or
 * writes the manager's state, and every method forwards to it. Settings changed through any
 * instance are therefore seen by all instances and by direct manager callers. Data sources can be
 * found by Guid, by string id, by data source ID or by DBID. The changing and changed
 * notifications, policy application, settings saves and the database upgrade all run through the
 * same shared manager.
 */
using System;
using System.Collections.Generic;

using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class DataSourceService : IDataSourceService
    {
        /// <summary>
        /// Plain auto-property with its own backing field and the only per-instance state here; it
        /// is not shared through DataSourceManager, so another DataSourceService instance keeps a
        /// separate value.
        /// </summary>
        public bool ChangingDataSourceFromSave_RDMW16784 { get; set; }

        public BaseConnectionDataSource[] DataSources => DataSourceManager.DataSources;

        /// <summary>
        /// The getter and the setter both go to the manager, so assigning a new list replaces the
        /// shared one for every consumer.
        /// </summary>
        public List<Guid> DatasourceVersionMismatchIdList { get => DataSourceManager.DatasourceVersionMismatchIdList; set => DataSourceManager.DatasourceVersionMismatchIdList = value; }

        /// <summary>
        /// This flag, like the others below with a getter and setter, is stored in the manager;
        /// setting it here changes it for all code that reads DataSourceManager.
        /// </summary>
        public bool DisableDataSourceChanged { get => DataSourceManager.DisableDataSourceChanged; set => DataSourceManager.DisableDataSourceChanged = value; }

        public bool DisableDataSourceAndRepositoryChanging { get => DataSourceManager.DisableDataSourceAndRepositoryChanging; set => DataSourceManager.DisableDataSourceAndRepositoryChanging = value; }

        public BaseConnectionDataSource FirstDataSource => DataSourceManager.FirstDataSource;

        public bool HasDataSources => DataSourceManager.HasDataSources;

        public bool IsTemporaryDatasource { get => DataSourceManager.IsTemporaryDatasource; set => DataSourceManager.IsTemporaryDatasource = value; }

        public string ServiceName => "DataSourceService";

        public bool StayDisconnected { get => DataSourceManager.StayDisconnected; set => DataSourceManager.StayDisconnected = value; }

        /// <summary>
        /// isLoadDataSourceSettings defaults to false and is passed through, so calls that omit it
        /// reach the manager with false.
        /// </summary>
        public bool ApplyPolicies(ConnectionEngine engine, DataSourceSettings dataSourceSettings, bool isLoadDataSourceSettings = false)
        {
            return DataSourceManager.ApplyPolicies(engine, dataSourceSettings, isLoadDataSourceSettings);
        }

        public bool CanSaveDataSourcePassword(BaseConnectionDataSource dataSource)
        {
            return DataSourceManager.CanSaveDataSourcePassword(dataSource);
        }

        public DataSourceSettings CreateNewDataSourceSettings()
        {
            return DataSourceManager.CreateNewDataSourceSettings();
        }

        /// <summary>
        /// The Guid overload always passes false as the manager's second argument, so callers of
        /// this service cannot choose it; the string overload calls a different manager overload.
        /// </summary>
        public BaseConnectionDataSource FindDataSource(Guid id)
        {
            return DataSourceManager.FindDataSource(id, false);
        }

        public BaseConnectionDataSource FindDataSource(string id)
        {
            return DataSourceManager.FindDataSource(id);
        }

        public BaseConnectionDataSource FindDataSourceByDataSourceID(string dataSourceID)
        {
            return DataSourceManager.FindDataSourceByDataSourceID(dataSourceID);
        }

        public BaseConnectionDataSource FindDataSourceByDBID(string dbid)
        {
            return DataSourceManager.FindDataSourceByDBID(dbid);
        }

        /// <summary>
        /// Returns only the ID string for a DBID, whereas FindDataSourceByDBID returns the data
        /// source object itself.
        /// </summary>
        public string FindDataSourceIDByDBID(string dbid)
        {
            return DataSourceManager.FindDataSourceIDByDBID(dbid);
        }

        public DataSourcePowerShellCredentials FindPowerShellCredentials(string dataSourceId)
        {
            return DataSourceManager.FindPowerShellCredentials(dataSourceId);
        }

        public BaseConnectionDataSource GetDefaultDataSource()
        {
            return DataSourceManager.GetDefaultDataSource();
        }

        public void InvokeDataSourceChanged(BaseConnectionDataSource dataSource)
        {
            DataSourceManager.InvokeDataSourceChanged(dataSource);
        }

        public bool InvokeDataSourceChanging(BaseConnectionDataSource currentDataSource, BaseConnectionDataSource newDataSource)
        {
            return DataSourceManager.InvokeDataSourceChanging(currentDataSource, newDataSource);
        }

        public bool IsCurrent(BaseConnectionDataSource dataSource)
        {
            return DataSourceManager.IsCurrent(dataSource);
        }

        public bool IsDataSourceOnline(BaseConnectionDataSource newDataSource)
        {
            return DataSourceManager.IsDataSourceOnline(newDataSource);
        }

        public bool MergeSessionTools(ConnectionEngine engine)
        {
            return DataSourceManager.MergeSessionTools(engine);
        }

        /// <summary>
        /// doMyAccountSettingsMigration has no default here, so each caller must set it explicitly.
        /// </summary>
        public void ProcessDataSourceSettingsPolicies(ConnectionEngine engine, bool doMyAccountSettingsMigration)
        {
            DataSourceManager.ProcessDataSourceSettingsPolicies(engine, doMyAccountSettingsMigration);
        }

        public void ProcessDataSourceSystemMessage(ConnectionEngine engine)
        {
            DataSourceManager.ProcessDataSourceSystemMessage(engine);
        }

        public void PromptVersionMismatchMessage(Guid dataSourceId)
        {
            DataSourceManager.PromptVersionMismatchMessage(dataSourceId);
        }

        public void SaveDataSourceSettings(ConnectionEngine engine, DataSourceSettings newDataSourceSettings)
        {
            DataSourceManager.SaveDataSourceSettings(engine, newDataSourceSettings);
        }

        public void SaveUserSettings(ConnectionEngine engine)
        {
            DataSourceManager.SaveUserSettings(engine);
        }

        public void SelectDataSource()
        {
            DataSourceManager.SelectDataSource();
        }

        /// <summary>
        /// Forwards a tick to the manager; the service itself keeps no timer.
        /// </summary>
        public void Tick()
        {
            DataSourceManager.Tick();
        }

        public bool UpgradeDatabase(ConnectionEngine engine)
        {
            return DataSourceManager.UpgradeDatabase(engine);
        }
    }
}
