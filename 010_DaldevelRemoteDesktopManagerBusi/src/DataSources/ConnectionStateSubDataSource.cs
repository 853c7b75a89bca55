using System;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The sessions that a data source's users have open, for the data sources that share them; the kinds in the
    /// build share none.
    /// </summary>
    public class ConnectionStateSubDataSource
    {
        public ConnectionStateInfo[] GetAllConnectionStates(ConnectionEngine engine)
        {
            return Array.Empty<ConnectionStateInfo>();
        }
    }
}
