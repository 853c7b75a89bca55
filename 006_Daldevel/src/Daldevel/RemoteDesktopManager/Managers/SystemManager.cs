using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SystemManager
    {
        public static Version AssemblyVersion => typeof(SystemManager).Assembly.GetName().Version;

        /// <summary>
        /// A developer's computer, as the user defaults declare it.
        /// </summary>
        public static bool IsDevelopmentComputer => OptionManager.IsDevelopmentComputerOverride == OptionManager.IsDevelopmentComputerOverrideValue.True;
    
        public static System.Diagnostics.Process Process => System.Diagnostics.Process.GetCurrentProcess();
    }
}
