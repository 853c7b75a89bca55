using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The VPN calls of the synchronizers, before VPNManager.cs comes in: the VPN clients (add-ons) are not in the
    /// build, so an entry's VPN is not opened, and the attempt is logged. They give way to that file's.
    /// </summary>
    public static partial class VPNManager
    {
        public static void OpenVPN(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter = null)
        {
            LogManager.LogDebug("OpenVPN: no VPN client for " + connection?.VPN.Application);
        }

        public static bool CloseVPN(ConnectionEngine engine, Connection connection, bool forceClose = false, string vpnProfileName = "")
        {
            return false;
        }
    }
}
