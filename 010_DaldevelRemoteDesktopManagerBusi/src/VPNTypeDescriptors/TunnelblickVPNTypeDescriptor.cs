using Daldevel.RemoteDesktopManager.Business.VPNOpeners;

namespace Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors
{
    /// <summary>
    /// An OpenVPN configuration of Tunnelblick, named by the VPN's name; Tunnelblick may be given the VPN's credentials.
    /// </summary>
    public class TunnelblickVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.Tunnelblick)
    {
        public override bool SupportCredentials => true;

        public override VPNOpener CreateOpener() => new TunnelblickVPNOpener();
    }
}
