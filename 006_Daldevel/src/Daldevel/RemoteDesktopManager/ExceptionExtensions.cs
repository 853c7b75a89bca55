using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Writes the error to the app's log without showing it.
        /// </summary>
        public static void LogSilentError(this Exception ex, bool includeStackTrace)
        {
            LogManager.LogSilentError(ex, includeStackTrace);
        }
    }
}
