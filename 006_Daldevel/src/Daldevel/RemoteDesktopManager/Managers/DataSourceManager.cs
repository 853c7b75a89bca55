using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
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

        /// <summary>
        /// Raised when the data source in use changed.
        /// </summary>
        public static event Action<BaseConnectionDataSource> DataSourceChanged;

        /// <summary>
        /// Raised before the data source in use changes (current, new): a handler that answers false stops the change.
        /// </summary>
        public static event Func<BaseConnectionDataSource, BaseConnectionDataSource, bool> DataSourceChanging;

        /// <summary>
        /// The data sources whose database is of another version than the application, to tell the user about once.
        /// </summary>
        public static List<Guid> DatasourceVersionMismatchIdList { get; set; } = new List<Guid>();

        public static bool DisableDataSourceChanged { get; set; }

        public static bool DisableDataSourceAndRepositoryChanging { get; set; }

        public static BaseConnectionDataSource FirstDataSource => DataSources.FirstOrDefault();

        public static bool HasDataSources => DataSources.Length > 0;

        /// <summary>
        /// The data source in use was opened for one task (from the command line) and is not kept.
        /// </summary>
        public static bool IsTemporaryDatasource { get; set; }

        /// <summary>
        /// The user chose to stay disconnected from the data source.
        /// </summary>
        public static bool StayDisconnected { get; set; }

        /// <summary>
        /// Applies the administrator's policies to the data source's settings; no policy of the application names data-source
        /// settings, so none changes them.
        /// </summary>
        public static bool ApplyPolicies(ConnectionEngine engine, DataSourceSettings dataSourceSettings, bool isLoadDataSourceSettings = false)
        {
            return false;
        }

        /// <summary>
        /// The data source's password may be kept with it: not for the Hub, which signs its users in through its own account.
        /// </summary>
        public static bool CanSaveDataSourcePassword(BaseConnectionDataSource dataSource)
        {
            return !(dataSource is HubConnectionDataSource);
        }

        public static DataSourceSettings CreateNewDataSourceSettings()
        {
            return new DataSourceSettings();
        }

        public static BaseConnectionDataSource FindDataSource(Guid id, bool showError)
        {
            var dataSource = DataSources.FirstOrDefault(ds => ds.ID == id);
            if (dataSource == null && showError)
            {
                Kernel.UIService.ShowErrorMessage($"Data source {id} not found.");
            }

            return dataSource;
        }

        /// <summary>
        /// The data source of that ID, else of that name.
        /// </summary>
        public static BaseConnectionDataSource FindDataSource(string id)
        {
            return Guid.TryParse(id, out var guid) ? FindDataSource(guid, false) : DataSources.FirstOrDefault(ds => string.Equals(ds.Name, id, StringComparison.OrdinalIgnoreCase));
        }

        public static BaseConnectionDataSource FindDataSourceByDataSourceID(string dataSourceID)
        {
            return Guid.TryParse(dataSourceID, out var guid) ? FindDataSource(guid, false) : null;
        }

        public static BaseConnectionDataSource FindDataSourceByDBID(string dbid)
        {
            return string.IsNullOrEmpty(dbid) ? null : DataSources.FirstOrDefault(ds => ds.DatabaseID == dbid);
        }

        public static string FindDataSourceIDByDBID(string dbid)
        {
            return FindDataSourceByDBID(dbid)?.ID.ToString();
        }

        /// <summary>
        /// The credentials with which a PowerShell session opens the data source: the data source's own.
        /// </summary>
        public static DataSourcePowerShellCredentials FindPowerShellCredentials(string dataSourceId)
        {
            var dataSource = FindDataSourceByDataSourceID(dataSourceId);
            return dataSource == null ? null : new DataSourcePowerShellCredentials { DataSourceID = dataSource.ID, UserName = dataSource.UserName, Password = dataSource.Password };
        }

        public static BaseConnectionDataSource GetDefaultDataSource()
        {
            return DataSources.FirstOrDefault(ds => ds.IsDefault) ?? FirstDataSource;
        }

        public static void InvokeDataSourceChanged(BaseConnectionDataSource dataSource)
        {
            if (!DisableDataSourceChanged)
            {
                DataSourceChanged?.Invoke(dataSource);
            }
        }

        public static bool InvokeDataSourceChanging(BaseConnectionDataSource currentDataSource, BaseConnectionDataSource newDataSource)
        {
            if (DisableDataSourceAndRepositoryChanging || DataSourceChanging == null)
            {
                return true;
            }

            return DataSourceChanging.GetInvocationList().Cast<Func<BaseConnectionDataSource, BaseConnectionDataSource, bool>>().All(handler => handler(currentDataSource, newDataSource));
        }

        public static bool IsCurrent(BaseConnectionDataSource dataSource)
        {
            return dataSource != null && ConnectionManager.DataSource?.ID == dataSource.ID;
        }

        /// <summary>
        /// The data source is reached, not worked on through its offline copy.
        /// </summary>
        public static bool IsDataSourceOnline(BaseConnectionDataSource dataSource)
        {
            return !(dataSource?.Engine?.IsOffline ?? false);
        }

        /// <summary>
        /// Merges the session tools kept on this computer into the data source's; the session tools of the data sources in the
        /// build are entries of the data source itself, so nothing is merged.
        /// </summary>
        public static bool MergeSessionTools(ConnectionEngine engine)
        {
            return false;
        }

        public static void ProcessDataSourceSettingsPolicies(ConnectionEngine engine, bool doMyAccountSettingsMigration)
        {
            ApplyPolicies(engine, engine.DataSourceSettings);
        }

        /// <summary>
        /// Shows the message that the administrator left for the users of the data source, when there is one.
        /// </summary>
        public static void ProcessDataSourceSystemMessage(ConnectionEngine engine)
        {
            if (!string.IsNullOrEmpty(engine.DataSourceSettings.SystemMessage))
            {
                Kernel.UIService.ShowWarningMessage(engine.DataSourceSettings.SystemMessage);
            }
        }

        /// <summary>
        /// Tells the user, once, that the data source's database is of another version than the application.
        /// </summary>
        public static void PromptVersionMismatchMessage(Guid dataSourceId)
        {
            if (DatasourceVersionMismatchIdList.Remove(dataSourceId))
            {
                Kernel.UIService.ShowWarningMessage($"The database of {FindDataSource(dataSourceId, false)?.Name} is of another version than the application.");
            }
        }

        public static void SaveDataSourceSettings(ConnectionEngine engine, DataSourceSettings newDataSourceSettings)
        {
            engine.DataSourceSettings = newDataSourceSettings;
        }

        /// <summary>
        /// Saves the user's own settings of the data sources, which the sensitive options keep.
        /// </summary>
        public static void SaveUserSettings(ConnectionEngine engine)
        {
            OptionManager.SaveOptionsSensitive();
        }

        /// <summary>
        /// Lets the user pick the data source to work on; without a window the default one is taken.
        /// </summary>
        public static void SelectDataSource()
        {
            SelectDataSource(GetDefaultDataSource());
        }

        /// <summary>
        /// Makes the data source the current one, unless a handler of DataSourceChanging refuses; the debug log names it
        /// with its id (the one that the command line's /DataSource takes).
        /// </summary>
        public static void SelectDataSource(BaseConnectionDataSource dataSource)
        {
            if (dataSource != null && !IsCurrent(dataSource) && InvokeDataSourceChanging(ConnectionManager.DataSource, dataSource))
            {
                ConnectionManager.SetDataSource(dataSource);
                LogManager.LogDebug($"Data source {dataSource.Name} opened, id {dataSource.ID}");
                InvokeDataSourceChanged(dataSource);
            }
        }

        /// <summary>
        /// The application's periodic work on the data sources: the version mismatches found are told.
        /// </summary>
        public static void Tick()
        {
            foreach (var id in DatasourceVersionMismatchIdList.ToArray())
            {
                PromptVersionMismatchMessage(id);
            }
        }

        /// <summary>
        /// Brings the data source's database to the application's version; a file data source has no database to upgrade.
        /// </summary>
        public static bool UpgradeDatabase(ConnectionEngine engine)
        {
            return true;
        }

        /// <summary>
        /// Opens the data source that the application starts on: on the first run a local data source (an XML file in the
        /// application's data folder) is made the default one and kept in the options; the default one is selected and its
        /// entries read. Options encrypted by the application password wait until its password opened their local key.
        /// </summary>
        public static void OpenDefaultDataSource()
        {
            if (!OptionManager.OptionEncryption.IsEncryptedByLock)
                Business.Shared.Managers.LocalEncryptionManager.Key = OptionManager.OptionEncryption.LocalKeyStored;
            else if (!Business.Shared.Managers.LocalEncryptionManager.IsReady)
                return;

            OptionManager.LoadSensitiveOptions();
            if (!HasDataSources)
            {
                var local = new XmlConnectionDataSource { ID = Guid.NewGuid(), IsDefault = true };
                local.SetDefaultSettings();
                local.SaveConnections(null, Array.Empty<Connection>());
                OptionManager.OptionSensitive.DataSources = new BaseConnectionDataSource[] { local };
                OptionManager.SaveOptionsSensitive();
            }

            SelectDataSource();
            Kernel.ActionService.RefreshConnections(EngineCurrencyManager.CurrentEngine);
        }
    }
}
