using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The app's code run from PowerShell (its module) rather than by the application.
    /// </summary>
    public static class PowerShellManager
    {
        /// <summary>
        /// The process is PowerShell: the module runs beside the application, so the single-instance rule does not apply.
        /// </summary>
        public static bool IsPowerShell => Process.GetCurrentProcess().ProcessName == "pwsh";
    }
}
