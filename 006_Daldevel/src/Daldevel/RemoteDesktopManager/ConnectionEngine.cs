using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Works on the entries of one data source, with the settings that the data source shares. The app's engine is
    /// Engine.ConnectionEngine.
    /// </summary>
    public abstract partial class ConnectionEngine : IConnectionEngine
    {
        private readonly ContextSubDataSource context = new ContextSubDataSource();

        protected ConnectionEngine()
        {
            Descriptor = new ConnectionEngineDescriptor(this);
        }

        private BaseConnectionDataSource dataSource;

        public BaseConnectionDataSource DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                if (value != null && value.Engine == null)
                    value.Engine = this;   // the first engine given the data source works on it
            }
        }

        public Dictionary<string, string> SharedSettings { get; } = new Dictionary<string, string>();

        public List<Connection> Connections { get; } = new List<Connection>();

        public DataSourceSettings DataSourceSettings
        {
            get => Context.DataSourceSettings;
            set => Context.DataSourceSettings = value;
        }

        public Connection FindConnection(string id)
        {
            return Connections.Find(c => string.Equals(c.ID.ToString(), id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The signed-in user of the data source (of the engine itself while it has none).
        /// </summary>
        public ContextSubDataSource Context => DataSource?.Context ?? context;

        public ConnectionEngineDescriptor Descriptor { get; }

        /// <summary>
        /// The engine works on the offline copy of its data source.
        /// </summary>
        public bool IsOffline { get; set; }

        public bool AllowOffline(OfflineMode mode)
        {
            return mode != OfflineMode.Forbidden && DataSourceSettings.OfflineMode >= mode;
        }

        /// <summary>
        /// The engine of the settings shared by all data sources, which holds no entries of its own.
        /// </summary>
        public bool IsGlobal { get; set; }

        /// <summary>
        /// An entry and the engine that holds it.
        /// </summary>
        public (ConnectionEngine Engine, Connection Connection) FindConnectionEx(string id) => (this, FindConnection(id));

        /// <summary>
        /// Stands for a call on an engine that the caller must have: the engine itself is there.
        /// </summary>
        public void AssertNotNull()
        {
        }

        private ConnectionEngineSecurity security;

        public ConnectionEngineSecurity Security => security ??= new ConnectionEngineSecurity(this);

        public bool IsReady { get; set; }

        /// <summary>
        /// The engine over the offline copy of the data source; none until a copy is made.
        /// </summary>
        public ConnectionEngine OfflineEngine { get; set; }

        public Business.Entities.UserEntity User => Context.User;

        /// <summary>
        /// The data source's settings allow an offline copy.
        /// </summary>
        public bool AllowOffline()
        {
            return DataSourceSettings.OfflineMode != OfflineMode.Forbidden;
        }

        /// <summary>
        /// An offline copy of the data source is there to go to.
        /// </summary>
        public bool OfflineModeAvailable()
        {
            return OfflineEngine != null;
        }

        private ConnectionEngine userEngine;

        /// <summary>
        /// The engine of the user's own vault in this data source.
        /// </summary>
        public ConnectionEngine UserEngine
        {
            get
            {
                EnsureRelatedEngines();
                return userEngine;
            }
            set => userEngine = value;
        }

        /// <summary>
        /// An entry and the engine that holds it; the entries here are all in this engine, whether other engines are
        /// searched or not.
        /// </summary>
        public (ConnectionEngine Engine, Connection Connection) FindConnectionEx(string id, bool searchOtherEngines) => FindConnectionEx(id);

        public ConnectionEngineSecurity Role => Security;

        public ConnectionEngine SharedEngine => sharedEngine ?? this;

        public IEnumerable<Connection> ConnectionWithSubConnections => Connections;

        /// <summary>
        /// The entries in the folder (and its sub-folders).
        /// </summary>
        public IEnumerable<Connection> FindConnectionsInGroup(string groupName)
        {
            return Connections.FindAll(c => c.Group == groupName || c.Group?.StartsWith(groupName + "\\") == true);
        }

        public string ReplaceVariables(string value, Connection connection, int recursiveLevel, bool isEscapeVariableEnabled, bool resolveFullTree)
        {
            return VariableManager.ReplaceVariables(this, value, connection);
        }

        private ConnectionEngine sharedEngine;

        /// <summary>
        /// The engine of the data source's system vault (EngineCurrencyManager.GlobalEngine); the system vault's is itself.
        /// </summary>
        public ConnectionEngine GlobalEngine => IsGlobal ? this : EngineCurrencyManager.GlobalEngine;

        private void EnsureRelatedEngines()
        {
            if (userEngine != null)
                return;

            var shared = SharedEngine;
            var user = new RelatedEngine { dataSource = dataSource };   // the data source stays its own engine's

            foreach (var engine in new[] { shared, user })
            {
                engine.sharedEngine = shared;
                engine.userEngine = user;
            }
        }

        private sealed class RelatedEngine : ConnectionEngine
        {
        }

        /// <summary>
        /// The synchronizer entries of the engine.
        /// </summary>
        public Connection[] Sync => Connections.FindAll(c => c.ConnectionType == ConnectionType.Synchronizer).ToArray();

        /// <summary>
        /// The user administers the data source or owns the vault: so on a data source without users of its own.
        /// </summary>
        public bool IsAdminOrVaultOwner => DataSource == null || !DataSource.IsSecuritySupported;

        /// <summary>
        /// The data source shares which entries its users have open; the kinds in the build do not.
        /// </summary>
        public bool IsConnectionStateManagerSupported => false;

        /// <summary>
        /// Adds the entry to the engine, or puts it in place of the entry with its ID, and writes the entries where the
        /// data source keeps them (at the end of a batch while one runs) when this engine works on the data source.
        /// </summary>
        public bool SaveConnection(Connection connection, Connection original, bool silent, bool skipValidation = false, bool refresh = true)
        {
            SaveConnection(connection, true);
            return true;
        }

        /// <summary>
        /// Removes the entry from the engine and writes the entries where the data source keeps them.
        /// </summary>
        public void DeleteConnection(Connection connection)
        {
            Connections.RemoveAll(c => c.ID == connection.ID);

            if (DataSource?.Engine == this)
                DataSource.DeleteConnections(this, new[] { connection });
        }

        public Connection FindConnection(Guid id) => FindConnection(id.ToString());

        /// <summary>
        /// The entry at the root of the data source, whose settings its entries may inherit; the data sources here have none.
        /// </summary>
        public Connection RootConnection => null;

        public bool HasRootConnection => RootConnection != null;

        /// <summary>
        /// The images of the system vault: its entries of the custom image kind.
        /// </summary>
        public Connection[] GlobalCustomImages => Connections.FindAll(c => c.ConnectionType == ConnectionType.System_CustomImage).ToArray();

        /// <summary>
        /// Adds an image to the vault or replaces the one of the same ID; the data source saves it unless it goes to
        /// the cache only.
        /// </summary>
        public void SaveImage(Connection image, bool cacheOnly)
        {
            PutConnection(image);

            if (!cacheOnly)
                DataSource?.SaveConnections(this, new[] { image });
        }

        public void SaveImages(Connection[] images)
        {
            foreach (Connection image in images)
                SaveImage(image, false);
        }

        public void DeleteImage(Connection image)
        {
            Connections.RemoveAll(c => c.ID == image.ID);
            DataSource?.DeleteConnections(this, new[] { image });
        }

        /// <summary>
        /// The engine of the data source's vault of privileged accounts, where it has one.
        /// </summary>
        public ConnectionEngine PamEngine { get; set; }
    }
}
