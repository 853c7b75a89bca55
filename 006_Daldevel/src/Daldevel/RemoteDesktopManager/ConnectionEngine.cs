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
    public abstract class ConnectionEngine : IConnectionEngine
    {
        private readonly ContextSubDataSource context = new ContextSubDataSource();

        protected ConnectionEngine()
        {
            Descriptor = new ConnectionEngineDescriptor(this);
        }

        private BaseConnectionDataSource dataSource;

        /// <summary>
        /// The data source of the entries; the first engine given a data source is the one that works on it.
        /// </summary>
        public BaseConnectionDataSource DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                if (value != null && value.Engine == null)
                    value.Engine = this;
            }
        }

        public Dictionary<string, string> SharedSettings { get; } = new Dictionary<string, string>();

        public List<Connection> Connections { get; } = new List<Connection>();

        public DataSourceSettings DataSourceSettings => Context.DataSourceSettings;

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

        private ConnectionEngine sharedEngine;
        private ConnectionEngine userEngine;
        private ConnectionEngine globalEngine;

        /// <summary>
        /// The engine of the entries that the data source shares (the vault open in this one).
        /// </summary>
        public ConnectionEngine SharedEngine => sharedEngine ?? this;

        /// <summary>
        /// The engine of the user's own entries in the data source.
        /// </summary>
        public ConnectionEngine UserEngine
        {
            get
            {
                EnsureRelatedEngines();
                return userEngine;
            }
        }

        /// <summary>
        /// The engine of the settings shared by all data sources.
        /// </summary>
        public ConnectionEngine GlobalEngine
        {
            get
            {
                EnsureRelatedEngines();
                return globalEngine;
            }
        }

        private void EnsureRelatedEngines()
        {
            if (userEngine != null)
                return;

            var shared = SharedEngine;
            var user = new RelatedEngine { DataSource = DataSource };
            var global = new RelatedEngine { IsGlobal = true };

            foreach (var engine in new[] { shared, user, global })
            {
                engine.sharedEngine = shared;
                engine.userEngine = user;
                engine.globalEngine = global;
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
        /// What the signed-in user may do with the entries.
        /// </summary>
        public EngineRole Role => new EngineRole(this);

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
        public bool SaveConnection(Connection connection, Connection original, bool silent, bool skipValidation, bool refresh)
        {
            var index = Connections.FindIndex(c => c.ID == connection.ID);
            if (index < 0)
                Connections.Add(connection);
            else
                Connections[index] = connection;

            if (DataSource?.Engine == this && !DataSource.IsInBatch)
                DataSource.SaveConnections(this, Connections.ToArray());

            return true;
        }

        /// <summary>
        /// Removes the entry from the engine and writes the entries where the data source keeps them.
        /// </summary>
        public void DeleteConnection(Connection connection)
        {
            Connections.RemoveAll(c => c.ID == connection.ID);

            if (DataSource?.Engine == this && !DataSource.IsInBatch)
                DataSource.SaveConnections(this, Connections.ToArray());
        }

        /// <summary>
        /// The entries whose parent is the given entry.
        /// </summary>
        public List<Connection> FindSubConnections(Connection connection)
        {
            return Connections.FindAll(c => c.ParentID == connection.IDString);
        }
    }
}
