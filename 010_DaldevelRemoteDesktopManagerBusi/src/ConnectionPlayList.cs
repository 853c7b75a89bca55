using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A play list: entries of one data source that are opened (and closed) together.
    /// </summary>
    public class ConnectionPlayList
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public string DataSourceID { get; set; }

        public List<string> ConnectionIDs { get; set; } = new List<string>();
    }
}
