namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Told when a service has started.
    /// </summary>
    public delegate void ServiceStartedHandler(ServiceStartedArgs args);
}
