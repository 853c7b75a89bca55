using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where the credentials that an entry resolves are used: the gateway's caller, its destination, a VPN, elsewhere.
    /// </summary>
    [Flags]
    public enum CredentialRepositoryDestination
    {
        None = 0,
        GatewayCaller = 1,
        GatewayDestination = 2,
        VPN = 4,
        Custom = 8
    }
}
