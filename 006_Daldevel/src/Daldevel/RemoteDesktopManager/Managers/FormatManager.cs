using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class FormatManager
    {
        /// <summary>
        /// A duration as days, hours, minutes and seconds ("2d 03:04:05"; the days only when there are some).
        /// </summary>
        public static string FormatTimeSpan(TimeSpan timeSpan)
        {
            return (timeSpan.Days > 0 ? timeSpan.Days + "d " : string.Empty) + timeSpan.ToString(@"hh\:mm\:ss");
        }
    }
}
