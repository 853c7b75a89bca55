namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The application as the managers name it.
    /// </summary>
    public static class ApplicationService
    {
        public static string ApplicationName => new RemoteDesktopManagerDescriptor().ApplicationName;
    }
}
