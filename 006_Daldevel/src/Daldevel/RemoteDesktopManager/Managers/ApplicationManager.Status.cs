using System;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        // The status texts of ApplicationManager.cs, here until that file comes in (it waits for ConnectionTypeManager).
        public static string MemoryUsageText => string.Format(UIResources.lblMemoryUsageValue, SystemManager.CurrentMemoryUsage, UIResources.lblMB);
        public static string RunningSinceText => string.Format(UIResources.lblRunningSinceValue, FormatManager.FormatTimeSpan(DateTime.Now - StartDateTime));

        public static DateTime StartDateTime { get; private set; } = DateTime.Now;
    }
}
