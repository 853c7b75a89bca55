namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Watches whether a host can be reached over the network.
    /// </summary>
    public interface INetworkReachabilityObserver
    {
    }
}
