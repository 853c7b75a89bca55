/*
 * Declares one parameterless descriptor per VPN kind, each passing only its application to
 * VPNTypeDescriptor, plus true as the existing flag for the Existing kinds; Apple, Tunnelblick and
 * AddOn have their own descriptors, which override CreateOpener.
 */
namespace Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors
{
    // The kinds of VPN that the app knows and does not open itself here: an entry may name them, no opener goes with them.
    public class AzureBastionVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.AzureBastion);
    /// <summary>
    /// Keeps every base default: SupportCredentials, SupportDynamicPort and IsOpened are false, and
    /// SupportOpen is false because CreateOpener returns null.
    /// </summary>
    public class CiscoVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.Cisco);
    /// <summary>
    /// TypeID joins "VPN", the enum name and SubType, so this kind's ID starts with
    /// "VPNCustomPowerShell".
    /// </summary>
    public class CustomPowerShellVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.CustomPowerShell);
    public class CustomVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.Custom);
    public class DaldevelGatewayVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.DaldevelGateway);
    /// <summary>
    /// From here through ExistingSession the second argument is true, so Existing reports true for
    /// these eight descriptors.
    /// </summary>
    public class ExistingAzureBastionVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingAzureBastion, true);
    public class ExistingCyberArkPSMProxyVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingCyberArkPSMProxy, true);
    public class ExistingCyberArkSIAVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingCyberArkSIA, true);
    public class ExistingDaldevelGatewayTunnelVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingDaldevelGatewayTunnel, true);
    public class ExistingGatewayVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingGateway, true);
    public class ExistingProxyTunnelVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingProxyTunnel, true);
    public class ExistingSSHVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingSSH, true);
    public class ExistingSessionVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ExistingSession, true);
    /// <summary>
    /// From Inherited onward, the existing flag takes its default of false.
    /// </summary>
    public class InheritedVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.Inherited);
    public class JumpHostVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.JumpHost);
    public class MicrosoftVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.Microsoft);
    public class NativeSshVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.NativeSSH);
    public class ProxyTunnelVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.ProxyTunnel);
    public class RDPGatewayVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.RDPGateway);
    public class SSHGatewayVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.SSHGateway);
    public class SonicWallVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.SonicWall);
    public class TailscaleVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.Tailscale);
    /// <summary>
    /// Only the class name drops the VPN prefix; the TypeID still starts with "VPNVPNLink".
    /// </summary>
    public class VPNLinkTypeDescriptor() : VPNTypeDescriptor(VPNApplication.VPNLink);
}
