using System;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// A version of the application and when it was first run.
    /// </summary>
    public class UpdateHistoryItem
    {
        public UpdateHistoryItem()
        {
        }

        public UpdateHistoryItem(string version, DateTime date)
        {
            Version = version;
            Date = date;
        }

        public string Version { get; set; }

        public DateTime Date { get; set; }
    }
}
