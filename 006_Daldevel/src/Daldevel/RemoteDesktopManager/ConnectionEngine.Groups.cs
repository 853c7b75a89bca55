using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The engine's folders: an entry's folders are paths written with backslashes, a folder is an entry of the
    /// Group kind whose Group is its own path.
    /// </summary>
    public abstract partial class ConnectionEngine
    {
        public Connection FindConnectionGroup(string group)
        {
            group = GroupConnectionManager.TrimSlash(group);
            return Connections.Find(c => c.ConnectionType == ConnectionType.Group && string.Equals(GroupConnectionManager.TrimSlash(c.Group), group, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The entries in a folder and in the folders under it, the folder's own entry left out when asked, those
        /// whose name holds the filter only when one is given.
        /// </summary>
        public Connection[] FindConnectionsInGroup(string group, bool excludeGroup = false, string filter = "")
        {
            group = GroupConnectionManager.TrimSlash(group) ?? string.Empty;
            return Connections.Where(c => c.Groups.Any(g => string.IsNullOrEmpty(group) || g == group || g.StartsWith(group + "\\", StringComparison.Ordinal))
                    && !(excludeGroup && c.ConnectionType == ConnectionType.Group && c.Group == group)
                    && (string.IsNullOrEmpty(filter) || (c.Name ?? string.Empty).Contains(filter, StringComparison.CurrentCultureIgnoreCase)))
                .ToArray();
        }

        /// <summary>
        /// An entry by its ID, looked up in this engine, then the private and the global vault's, with the engine that holds it.
        /// </summary>
        public (ConnectionEngine Engine, Connection Connection) FindConnectionEx(Guid id)
        {
            foreach (var engine in new[] { this, UserEngine, GlobalEngine }.Where(e => e != null))
            {
                var connection = engine.Connections.Find(c => c.ID == id);
                if (connection != null)
                {
                    return (engine, connection);
                }
            }

            return (this, null);
        }

        public Connection[] FindSubConnections(Connection connection)
        {
            return connection == null ? Array.Empty<Connection>() : Connections.Where(c => string.Equals(c.ParentID, connection.IDString, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>
        /// Adds the entry, or puts it in place of the one of the same ID, and writes the data source when asked.
        /// </summary>
        public void SaveConnection(Connection connection, bool save)
        {
            PutConnection(connection);

            if (save)
            {
                SaveDataSource();
            }
        }

        /// <summary>
        /// Adds the entry, or puts it in place of the one of the same ID.
        /// </summary>
        private void PutConnection(Connection connection)
        {
            int index = Connections.FindIndex(c => c.ID == connection.ID);
            if (index >= 0)
            {
                Connections[index] = connection;
            }
            else
            {
                Connections.Add(connection);
            }
        }

        /// <summary>
        /// Adds a folder path and each folder above it to the list of folders once: the folder's entry, or a virtual
        /// folder where it has none. groupNames holds the paths done, groupShortName the folders listed.
        /// </summary>
        public void SplitGroup(string group, Hashtable groupNames, Hashtable groupShortName, List<Connection> groupArray)
        {
            foreach (var path in Connection.SplitGroup(group))
            {
                if (!groupNames.ContainsKey(path))
                {
                    groupNames.Add(path, path);
                }

                if (!groupShortName.ContainsKey(path))
                {
                    groupShortName.Add(path, path);
                    groupArray.Add(FindConnectionGroup(path) ?? ConnectionManager.CreateVirtualGroupConnection(this, path));
                }
            }
        }

        private void SaveDataSource()
        {
            if (DataSource?.Engine == this && !DataSource.IsInBatch)
            {
                DataSource.SaveConnections(this, Connections.ToArray());
            }
        }

        /// <summary>
        /// The folder's entry; a folder that has none is given a virtual one unless asked not to.
        /// </summary>
        public Connection FindConnectionGroup(string group, bool noDefaultGroup)
        {
            return FindConnectionGroup(group) ?? (noDefaultGroup ? null : ConnectionManager.CreateVirtualGroupConnection(this, group));
        }
    }
}
