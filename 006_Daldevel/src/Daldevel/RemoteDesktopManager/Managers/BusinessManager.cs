/*
 * Gives the business libraries a logging and debug-level entry point. Each call is forwarded to
 * LogManager or to the options.
 */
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

            public static void LogDebug(string message, DebugLevel level)
            {
                LogManager.LogDebug(message, level);
            }

            public static void LogSilentError(Exception ex)
            {
                LogManager.LogSilentError(ex);
            }
        }

        public static class OptionService
        {
            /// <summary>
            /// Answers from the current options whether the given debug level is enabled.
            /// </summary>
            public static bool IsDebugLevel(DebugLevel level)
            {
                return OptionManager.Options.IsDebugLevel(level);
            }
        }
    }
}
