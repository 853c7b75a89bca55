using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The services that the business libraries log through.
    /// </summary>
    public static class BusinessManager
    {
        public static class LogService
        {
            public static void LogDebug(Exception ex)
            {
                LogManager.LogDebug(ex);
            }
        }
    }
}
