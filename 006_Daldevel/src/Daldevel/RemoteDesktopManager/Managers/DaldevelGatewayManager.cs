using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The gateways that sessions may go through: those that the data source offers; the local data sources offer none.
    /// </summary>
    public static class DaldevelGatewayManager
    {
        public static IEnumerable<DaldevelGateway> GetSelectableGateways(ConnectionEngine engine)
        {
            return new DaldevelGateway[0];
        }
    }
}
