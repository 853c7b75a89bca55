namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// How much the profiler measures (the options' ProfilerLevel): nothing, the main steps, or everything.
    /// </summary>
    public enum ProfilerLevel
    {
        Disabled,
        Basic,
        Verbose,
    }
}
