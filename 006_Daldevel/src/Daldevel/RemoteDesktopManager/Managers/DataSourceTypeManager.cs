/*
 * Keeps a process-wide list of data source instances, filled by the static constructor and
 * extendable through RegisterDataSource. FindType returns the runtime Type of the first registered
 * instance whose class name matches, so the list order decides which Type is returned.
 */
namespace Daldevel.RemoteDesktopManager.Managers
{
    using Business.DataSources;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class DataSourceTypeManager
    {
        /// <summary>
        /// Duplicates are allowed: the same class can be registered several times with different
        /// constructor arguments.
        /// </summary>
        private static readonly List<BaseConnectionDataSource> dataSourceTypes = new List<BaseConnectionDataSource>();

        static DataSourceTypeManager()
        {
            dataSourceTypes.Clear();

            RegisterDataSource(new DaldevelOnlineDriveConnectionDataSource());
            RegisterDataSource(new HubConnectionDataSource());
            // The three Hub registrations share one class name, so FindType returns the same Type
            // for any of them.
            RegisterDataSource(new HubConnectionDataSource(false, true));
            RegisterDataSource(new HubConnectionDataSource(true, false));
            RegisterDataSource(new HubPersonalConnectionDataSource());
            RegisterDataSource(new DropBoxConnectionDataSource());
            RegisterDataSource(new FtpConnectionDataSource());
            RegisterDataSource(new GoogleDriveConnectionDataSource());
            RegisterDataSource(new MariaDBConnectionDataSource());
            RegisterDataSource(new MySQLConnectionDataSource());
            RegisterDataSource(new RDMOConnectionDataSource());
            RegisterDataSource(new RDMSConnectionDataSource());
            RegisterDataSource(new S3ConnectionDataSource());
            RegisterDataSource(new SFTPConnectionDataSource());
            RegisterDataSource(new SQLServerConnectionDataSource());
            RegisterDataSource(new SQLServerConnectionDataSource(true));
            RegisterDataSource(new SQLiteConnectionDataSource());
            RegisterDataSource(new WebConnectionDataSource());
            RegisterDataSource(new WebDavConnectionDataSource());
            RegisterDataSource(new XmlConnectionDataSource());
        }

        public static BaseConnectionDataSource[] DataSourceTypes
        {
            // Each read returns a new array, so changing it does not affect the registry.
            get { return dataSourceTypes.ToArray(); }
        }

        /// <summary>
        /// Compares Type.Name, the simple class name without namespace, using case-sensitive string
        /// equality, and returns null when nothing matches.
        /// </summary>
        public static Type FindType(string name)
        {
            foreach (var type in DataSourceTypes)
            {
                var cs = type.GetType();

                if (cs.Name == name)
                {
                    return cs;
                }
            }

            return null;
        }

        public static void RegisterDataSource(BaseConnectionDataSource dataSource)
        {
            // There is no duplicate check; later registrations are appended after the built-in
            // ones.
            dataSourceTypes.Add(dataSource);
        }

        public static void SetDefaultSettings(BaseConnectionDataSource connectionDataSource)
        {
            // Forwards to the instance's own SetDefaultSettings.
            connectionDataSource.SetDefaultSettings();
        }
    }
}
