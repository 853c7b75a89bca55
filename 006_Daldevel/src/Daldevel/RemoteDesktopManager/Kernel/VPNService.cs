/*
 * Forwards VPN-kind lookups from the kernel layer to VPNManager.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The VPN kinds as the managers call them.
    /// </summary>
    public static class VPNService
    {
        public static VPNTypeDescriptor Find(ConnectionEngine engine, VPNApplication vpnApplication, string applicationSubType)
        {
            // Whatever VPNManager.Find returns, including null, is passed back unchanged.
            return VPNManager.Find(engine, vpnApplication, applicationSubType);
        }
    }
}
