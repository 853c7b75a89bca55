using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SystemManager
    {
        public static string AssemblyVersion => AssemblyVersionAsVersion.ToString();

        public static Version AssemblyVersionAsVersion => typeof(SystemManager).Assembly.GetName().Version;

        /// <summary>
        /// A developer's computer, as the user defaults declare it.
        /// </summary>
        public static bool IsDevelopmentComputer => OptionManager.IsDevelopmentComputerOverride == OptionManager.IsDevelopmentComputerOverrideValue.True;

        public static System.Diagnostics.Process Process => System.Diagnostics.Process.GetCurrentProcess();

        /// <summary>
        /// The application may reach the internet: no setting of this build turns it off.
        /// </summary>
        public static bool AllowInternetAccess => true;

        /// <summary>
        /// The memory that the process uses, in megabytes.
        /// </summary>
        public static int CurrentMemoryUsage => (int)(Process.WorkingSet64 / (1024 * 1024));
    }
}
