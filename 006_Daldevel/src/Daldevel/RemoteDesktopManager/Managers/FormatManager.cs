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

        /// <summary>
        /// How the user's culture writes a date: the short date, followed by the time for the long format.
        /// </summary>
        public static string GetDateFormat(bool longDateFormat)
        {
            var format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            return longDateFormat ? format.ShortDatePattern + " " + format.LongTimePattern : format.ShortDatePattern;
        }

        public static string FormatDateTime(DateTime dateTime)
        {
            return dateTime.ToString(GetDateFormat(true));
        }

        /// <summary>
        /// How long ago a local time was ("3 days ago"; "3 days" without the suffix, "in 3 days" for a time to come).
        /// </summary>
        public static string ToAgoString(DateTime? dateTime, bool addSuffix)
        {
            return dateTime.HasValue ? FormatAgo(DateTime.Now - dateTime.Value, addSuffix) : string.Empty;
        }

        public static string UtcToAgoString(DateTime? dateTime, bool addSuffix)
        {
            return dateTime.HasValue ? FormatAgo(DateTime.UtcNow - dateTime.Value, addSuffix) : string.Empty;
        }

        private static string FormatAgo(TimeSpan elapsed, bool addSuffix)
        {
            TimeSpan span = elapsed.Duration();
            (double count, string unit) = span.TotalMinutes < 1 ? (span.TotalSeconds, "second")
                : span.TotalHours < 1 ? (span.TotalMinutes, "minute")
                : span.TotalDays < 1 ? (span.TotalHours, "hour")
                : span.TotalDays < 30 ? (span.TotalDays, "day")
                : span.TotalDays < 365 ? (span.TotalDays / 30, "month")
                : (span.TotalDays / 365, "year");
            string text = $"{(int)count} {unit}{((int)count == 1 ? string.Empty : "s")}";

            return !addSuffix ? text : elapsed >= TimeSpan.Zero ? text + " ago" : "in " + text;
        }
    }
}
