using System;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The gateways of a data source; an entry that names the default gateway holds this ID.
    /// </summary>
    public class DaldevelGatewaySubDataSource
    {
        public static readonly Guid DEFAULT_GATEWAY_ID = Guid.Empty;

        /// <summary>
        /// A token for the entry's gateway (its VPN's gateway ID), granted by the data source's server; a data source
        /// that grants none answers why.
        /// </summary>
        public virtual (DaldevelGatewayToken, string) GenerateToken(ConnectionEngine engine, Connection connection, string reason)
        {
            return (null, "The data source grants no gateway token.");
        }

        public DaldevelGatewayToken GenerateDaldevelGatewayToken(string token)
        {
            return string.IsNullOrEmpty(token) ? null : new DaldevelGatewayToken { Token = token };
        }
    }
}
