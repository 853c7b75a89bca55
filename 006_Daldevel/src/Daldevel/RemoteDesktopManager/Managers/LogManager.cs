using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Writes the app's errors to its log and its debug traces to the debug log.
    /// </summary>
    public static class LogManager
    {
        private static readonly object locker = new object();

        public static void LogDebug(Exception ex, bool showError = false, bool includeStackTrace = false)
        {
            Write(FileManager.LogDebugFileName, includeStackTrace ? ex.ToString() : ex.Message);
            if (showError)
                Kernel.UIService.ShowErrorMessage(ex.Message);
        }

        public static void LogDebugErrorWithoutErrorHandling(Exception ex)
        {
            Write(FileManager.LogDebugFileName, ex.ToString());
        }

        public static void LogError(Exception ex)
        {
            LogSilentError(ex);
        }

        public static void LogSilentError(string message)
        {
            Write(FileManager.LogFileName, message);
        }

        public static void LogSilentError(Exception ex, bool includeStackTrace)
        {
            LogSilentError(includeStackTrace ? ex.ToString() : ex.Message);
        }

        public static void LogError(string message)
        {
            Write(FileManager.LogFileName, message);
        }

        /// <summary>
        /// Writes the trace to the debug log when the options' debug level reaches the trace's level.
        /// </summary>
        public static void LogDebug(string message, DebugLevel level = DebugLevel.Basic)
        {
            if (OptionManager.Options.IsDebugLevel(level))
                Write(FileManager.LogDebugFileName, message);
        }

        internal static void Write(string fileName, string message)
        {
            try
            {
                lock (locker)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    File.AppendAllText(fileName, DateTime.Now.ToString("o") + "\t" + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// A line of the activity log: the entry, what was done with it and by whom, with the comment given.
        /// </summary>
        public static void LogConnectionViewed(ConnectionEngine engine, Connection connection, string message, OpenSessionComment prompt, ConnectionLogMessage logMessage, string username = null)
        {
            Write(FileManager.ConnectionLogFileName, string.Join("\t", connection.ID, connection.Name, logMessage, message, prompt?.Comment, prompt?.TicketNumber, username ?? Environment.UserName));
        }

        public static void LogConnectionInformation(ConnectionEngine engine, LogConnectionInformationInfo info, bool silent = false)
        {
            Write(FileManager.ConnectionLogFileName, string.Join("\t", info.Connection.ID, info.Connection.Name, "Information", info.Message, info.DataSourceID, info.RepositoryID));
        }

        public static void LogDebug(string message)
        {
            Write(FileManager.LogDebugFileName, message);
        }

        public static void LogSilentErrorWithoutErrorHandling(Exception ex)
        {
            Write(FileManager.LogFileName, ex.ToString());
        }

        /// <summary>
        /// The exception's stack trace, and the place it was thrown from when it was not thrown.
        /// </summary>
        public static string ExtendedStackTrace(Exception ex)
        {
            return ex.StackTrace ?? Environment.StackTrace;
        }

        public static void LogInfo(string message)
        {
            Write(FileManager.LogFileName, message);
        }

        /// <summary>
        /// Writes the trace to the debug log; the app keeps no history of traces besides it.
        /// </summary>
        public static void LogDebug(string message, DebugLevel level, bool logInHistory)
        {
            LogDebug(message, level);
        }

        public static void LogSilentError(this Exception ex)
        {
            LogSilentError(ex.ToString());
        }

        /// <summary>
        /// A line of the activity log: the VPN of the entry opened.
        /// </summary>
        public static void LogVPNOpened(ConnectionEngine engine, Connection connection)
        {
            Write(FileManager.ConnectionLogFileName, string.Join("\t", connection.ID, connection.Name, "VPNOpened", connection.VPN.Name));
        }

        /// <summary>
        /// A line of the activity log: the VPN (held by vpnConnection) that the entry opened was closed.
        /// </summary>
        public static void LogVPNClosed(ConnectionEngine engine, Connection connection, Connection vpnConnection)
        {
            Write(FileManager.ConnectionLogFileName, string.Join("\t", connection.ID, connection.Name, "VPNClosed", vpnConnection?.VPN.Name));
        }

        /// <summary>
        /// A line of the activity log: the entry was opened (a synchronizer was run).
        /// </summary>
        public static void LogConnectionOpened(ConnectionEngine engine, LogConnectionOpenedInfo info)
        {
            Write(FileManager.ConnectionLogFileName, string.Join("\t", info.Connection.ID, info.Connection.Name, "Opened", info.Message, info.DataSourceID, info.RepositoryID, info.UserName, info.SessionID));
        }

        /// <summary>
        /// A line of the activity log: the entry was closed.
        /// </summary>
        public static void LogConnectionClosed(ConnectionEngine engine, LogConnectionClosedInfo info)
        {
            Write(FileManager.ConnectionLogFileName, string.Join("\t", info.Connection.ID, info.Connection.Name, "Closed", info.Message, info.SessionID));
        }
        /// <summary>
        /// Starts the logs of a run: the debug log names the application and its version.
        /// </summary>
        public static void Initialize()
        {
            LogDebug($"{ApplicationManager.ApplicationName} {ApplicationManager.Version} starting");
        }
    }
}
