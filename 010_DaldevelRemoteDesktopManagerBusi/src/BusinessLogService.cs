using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Writes the business library's debug traces to the app's debug log.
    /// </summary>
    public class BusinessLogService
    {
        public void LogDebug(string message, DebugLevel level)
        {
            LogManager.Write(FileManager.LogDebugFileName, message);
        }
    }
}
