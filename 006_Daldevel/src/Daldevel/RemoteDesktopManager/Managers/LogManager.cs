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

        public static void LogDebug(string message)
        {
            Write(FileManager.LogDebugFileName, message);
        }

        public static void LogDebugErrorWithoutErrorHandling(Exception ex)
        {
            Write(FileManager.LogDebugFileName, ex.ToString());
        }

        public static void LogSilentError(Exception ex)
        {
            LogSilentError(ex.ToString());
        }

        public static void LogSilentError(Exception ex, bool includeStackTrace)
        {
            LogSilentError(includeStackTrace ? ex.ToString() : ex.Message);
        }

        public static void LogSilentError(string message)
        {
            Write(FileManager.LogFileName, message);
        }

        public static void LogError(Exception ex)
        {
            Write(FileManager.LogFileName, ex.ToString());
        }

        public static void LogDebug(string message, DebugLevel level)
        {
            if (OptionManager.Options.IsDebugLevel(level))
                LogDebug(message);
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
    }
}
