using System;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// One entry that a user of the data source has open, and in what state.
    /// </summary>
    public class ConnectionStateInfo
    {
        /// <summary>
        /// Identifies the open entry; it is Guid.Empty until set.
        /// </summary>
        public Guid ConnectionID { get; set; }

        public ConnectionStateType State { get; set; }
    }
}
