using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Business.VPNOpeners
{
    /// <summary>
    /// Connects Tunnelblick's configuration of the VPN's name, filling in the VPN's credentials when it has a user name.
    /// </summary>
    public class TunnelblickVPNOpener() : VPNOpener(VPNApplication.Tunnelblick)
    {
        public override VpnResult Open(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter)
        {
            var vpn = connection.VPN;

            if (!TunnelblickHelper.Connect(engine, vpn.Name, !string.IsNullOrEmpty(vpn.UserName), vpn.UserName, vpn.Password, false, null, connection))
            {
                return null;
            }

            return Opened(connection, vpn.Name);
        }

        public override bool Close(VPNAddOnCloseParameters parameters)
        {
            return TunnelblickHelper.Disconnect(parameters.VPNName);
        }
    }
}
