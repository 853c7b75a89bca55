using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Azure's tunnels: a Bastion tunnel always listens on a local port of its own.
    /// </summary>
    public static class AzureManager
    {
        public static bool UseDynamicPort(ConnectionEngine engine, Connection connection, VPNConnection vpnConnection)
        {
            return vpnConnection.Application == VPNApplication.AzureBastion;
        }
    }
}
