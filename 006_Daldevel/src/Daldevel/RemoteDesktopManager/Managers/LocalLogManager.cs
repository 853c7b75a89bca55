namespace Daldevel.RemoteDesktopManager.Managers
{
    public enum LocalLogType
    {
    }

    /// <summary>
    /// The local log: the app's own events, one line each in the connection log of this computer.
    /// </summary>
    public static class LocalLogManager
    {
        public static void InsertLog(LocalLogType logType, string logMessage)
        {
            LogManager.Write(FileManager.ConnectionLogFileName, logType + "\t" + logMessage);
        }
    }
}
