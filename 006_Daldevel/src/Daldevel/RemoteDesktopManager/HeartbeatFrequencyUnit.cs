namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// How often a heartbeat runs.
    /// </summary>
    public enum HeartbeatFrequencyUnit
    {
        Minutes,
        Hours,
        Days,
        Weeks
    }
}
