/*
 * Open returns null without starting anything when the name is not among the Mac's known services;
 * Close stops the service and returns true on every call.
 */
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Business.VPNOpeners
{
    /// <summary>
    /// Starts and stops the Mac's VPN service of the VPN's name.
    /// </summary>
    public class AppleVPNOpener() : VPNOpener(VPNApplication.Apple)
    {
        public override VpnResult Open(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter)
        {
            if (!AppleVPNManager.ServicesNames.Contains(connection.VPN.Name))
            {
                return null;
            }

            AppleVPNManager.StartService(connection.VPN.Name);
            return Opened(connection, connection.VPN.Name);
        }

        public override bool Close(VPNAddOnCloseParameters parameters)
        {
            // The service name comes from the close parameters, not from the entry.
            AppleVPNManager.StopService(parameters.VPNName);
            return true;
        }
    }
}
