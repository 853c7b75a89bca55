using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The system information as the managers call it.
    /// </summary>
    public static class SystemService
    {
        public static string AssemblyVersion => SystemManager.AssemblyVersion;

        public static string OSInfo => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }
}
