namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Describes the running application: its name, files, addresses and images.
    /// </summary>
    public interface IApplicationDescriptor
    {
        string ApplicationName { get; }
    }
}
