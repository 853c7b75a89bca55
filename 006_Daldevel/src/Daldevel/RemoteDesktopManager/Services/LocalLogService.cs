/*
 * Writes a local log entry by passing the log type and message straight to
 * LocalLogManager.InsertLog; it has no state and returns nothing.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class LocalLogService : ILocalLogService
    {
        public string ServiceName => "LocalLogService";

        public void InsertLog(LocalLogType logType, string logMessage)
        {
            LocalLogManager.InsertLog(logType, logMessage);
        }
    }
}
