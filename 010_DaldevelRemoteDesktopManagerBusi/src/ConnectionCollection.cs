using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Entries, each with the engine (data source, user or global settings) it belongs to.
    /// </summary>
    public class ConnectionCollection : List<(ConnectionEngine Engine, Connection Connection)>
    {
        public void AddRange(ConnectionEngine engine, IEnumerable<Connection> connections)
        {
            AddRange(connections.Select(c => (engine, c)));
        }

        /// <summary>
        /// Works on copies, so that a synchronizer running in the background leaves the entries in the views alone.
        /// </summary>
        public void CloneConnections()
        {
            for (var i = 0; i < Count; i++)
            {
                this[i] = (this[i].Engine, this[i].Connection.Clone(false));
            }
        }
    }
}
