using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The private vault as the managers call it: its entries found by name.
    /// </summary>
    public static class PrivateConnectionService
    {
        public static PrivateSearchStringResult FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameters)
        {
            return PrivateConnectionManager.FindConnectionIDByName(engine, parameters);
        }
    }
}
