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
    }
}
