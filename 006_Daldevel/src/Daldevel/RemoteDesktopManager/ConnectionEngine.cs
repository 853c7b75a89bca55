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
                if (value != null)
                    value.Engine = this;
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

        public ConnectionEngineSecurity Security => new ConnectionEngineSecurity(this);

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
            get => userEngine ??= new Engine.ConnectionEngine();
            set => userEngine = value;
        }

        /// <summary>
        /// An entry and the engine that holds it; the entries here are all in this engine, whether other engines are
        /// searched or not.
        /// </summary>
        public (ConnectionEngine Engine, Connection Connection) FindConnectionEx(string id, bool searchOtherEngines) => FindConnectionEx(id);
    }
}
