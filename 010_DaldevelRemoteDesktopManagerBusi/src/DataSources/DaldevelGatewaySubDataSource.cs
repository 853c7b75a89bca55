using System;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The gateways of a data source; an entry that names the default gateway holds this ID.
    /// </summary>
    public static class DaldevelGatewaySubDataSource
    {
        public static readonly Guid DEFAULT_GATEWAY_ID = Guid.Empty;
    }
}
