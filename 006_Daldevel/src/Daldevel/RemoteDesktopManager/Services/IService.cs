namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// A service of the application, known by its name.
    /// </summary>
    public interface IService
    {
        string ServiceName { get; }
    }
}
