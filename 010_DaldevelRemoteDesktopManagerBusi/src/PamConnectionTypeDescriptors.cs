// The kinds of session: privileged access and gateways.
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Each type here is a one-line primary-constructor class that only passes its ConnectionType,
    /// with no port and no overrides.
    /// </summary>
    public class BeyondTrustAdminSessionConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.BeyondTrustAdminSession);
    public class BeyondTrustPasswordSafeConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.BeyondTrustPasswordSafe);
    public class BeyondTrustPasswordSafeConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.BeyondTrustPasswordSafeConsole);
    /// <summary>
    /// The five CyberArk types each map to their own ConnectionType member.
    /// </summary>
    public class CyberArkDashboardConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.CyberArkDashboard);
    public class CyberArkPSMConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.CyberArkPSM);
    public class CyberArkPSMProxyConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.CyberArkPSMProxy);
    public class CyberArkSIAConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.CyberArkSIA);
    public class CyberArkJumpConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.CyberArkJump);
    /// <summary>
    /// Maps to ConnectionType.PamDashboard, not to a member named after its DVLS prefix.
    /// </summary>
    public class DVLSPamDashboardConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.PamDashboard);
    /// <summary>
    /// Despite its name, this describes ConnectionType.PamProfile; PamTypeDescriptor is the
    /// separate descriptor made for each kind of account.
    /// </summary>
    public class PamConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.PamProfile);
    /// <summary>
    /// The two gateway types end the list: the tunnel and the general gateway, both left with base
    /// defaults only.
    /// </summary>
    public class DaldevelGatewayTunnelConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.DaldevelGatewayTunnel);
    public class GatewayConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Gateway);
}
