using Daldevel.RemoteDesktopManager.Business.VPNOpeners;

namespace Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors
{
    /// <summary>
    /// A VPN service of the Mac's network settings, named by the VPN's name.
    /// </summary>
    public class AppleVPNTypeDescriptor() : VPNTypeDescriptor(VPNApplication.Apple)
    {
        public override VPNOpener CreateOpener() => new AppleVPNOpener();
    }
}
