using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The profiler of the application, at the level of the options.
    /// </summary>
    public static class ProfileService
    {
        public static bool IsEnabled => IsProfilerLevel(ProfilerLevel.Basic);

        public static bool IsProfilerLevel(ProfilerLevel level)
        {
            return OptionManager.Options.ProfilerLevel >= (int)level;
        }

        /// <summary>
        /// The profiler's viewer: without a window, its level is named on the error output.
        /// </summary>
        public static void ShowViewer()
        {
            Console.Error.WriteLine("Profiler level: " + OptionManager.Options.ProfilerLevel);
        }
    }
}
