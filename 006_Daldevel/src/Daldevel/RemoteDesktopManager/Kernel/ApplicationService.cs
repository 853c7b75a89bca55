using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The application service as the managers call it.
    /// </summary>
    public static class ApplicationService
    {
        public static bool IsRemoteDesktopManager => ApplicationManager.IsRemoteDesktopManager;

        public static string ApplicationName => ApplicationManager.ApplicationName;
    }
}
