using System;
using System.Reflection;
using System.Runtime.InteropServices;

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

        public static string AssemblyCompany => typeof(SystemManager).Assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;

        public static string AssemblyCopyright => typeof(SystemManager).Assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;

        public static string DotNetRunTime => RuntimeInformation.FrameworkDescription;

        public static string RunningArchitectureBit => Environment.Is64BitProcess ? "64-bit" : "32-bit";

        /// <summary>
        /// A version that replaces the assembly's (set when testing another version's behaviour); none by default.
        /// </summary>
        public static Version VersionOverride { get; set; }
    }
}
