/*
 * Implicit values follow declaration order, with Inherited as 0, so inserting a member renumbers
 * every later member, including the ones derived from AddOn.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of VPN (or tunnel) that an entry opens before its session.
    /// </summary>
    public enum VPNApplication
    {
        Inherited,
        ExistingSession,
        ExistingGateway,
        JumpHost,
        NativeSSH,
        VPNLink,
        DaldevelGateway,
        Daldevel_VPN,
        ExistingSSH,
        ExistingProxyTunnel,
        ExistingAzureBastion,
        Microsoft,
        Custom,
        CustomPowerShell,
        Cisco,
        SonicWall,
        AzureBastion,
        Apple,
        ProxyTunnel,
        Tunnelblick,
        RDPGateway,
        ExistingDaldevelGatewayTunnel,
        ExistingCyberArkPSMProxy,
        ExistingCyberArkSIA,
        Tailscale,
        SSHGateway,
        AddOn,
        /// <summary>
        /// An alias, not a separate kind: it takes DaldevelGateway's value, 6, so both names
        /// compare equal.
        /// </summary>
        DevoGateway = DaldevelGateway,
        /// <summary>
        /// Tied to AddOn, which is 26, so SessionVPN is 27 and SessionSSH is 28.
        /// </summary>
        SessionVPN = AddOn + 1,
        SessionSSH = AddOn + 2
    }
}
