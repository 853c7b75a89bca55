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

        public BaseConnectionDataSource DataSource { get; set; }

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

        /// <summary>
        /// The engine of the system vault.
        /// </summary>
        public ConnectionEngine GlobalEngine => EngineCurrencyManager.GlobalEngine;

        /// <summary>
        /// The engine of the user's own vault, where the data source has one.
        /// </summary>
        public ConnectionEngine UserEngine { get; set; }

        /// <summary>
        /// The rights of the signed-in user on the data source.
        /// </summary>
        public SecurityRole Role { get; } = new SecurityRole();

        public (ConnectionEngine Engine, Connection Connection) FindConnectionEx(string id, bool includeSubConnections) => FindConnectionEx(id);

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
            int index = Connections.FindIndex(c => c.ID == image.ID);
            if (index >= 0)
                Connections[index] = image;
            else
                Connections.Add(image);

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
        }

        /// <summary>
        /// The engine of the data source's vault of privileged accounts, where it has one.
        /// </summary>
        public ConnectionEngine PamEngine { get; set; }
    }
}
