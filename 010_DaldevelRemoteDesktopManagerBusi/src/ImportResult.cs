using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The entries that an import added.
    /// </summary>
    public class ImportResult
    {
        public List<Connection> Connections { get; } = new List<Connection>();
    }
}
