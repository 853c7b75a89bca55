using System;

namespace RemoteDesktopManager.DotNet
{
    /// <summary>
    /// The settings of the timed caches: the kill switch, when it answers true, turns them off.
    /// </summary>
    public static class TimedCacheSettings
    {
        public static Func<bool> KillSwitch { get; set; }
    }
}
