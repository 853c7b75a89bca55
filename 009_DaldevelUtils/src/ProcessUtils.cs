using System.Diagnostics;

namespace Daldevel.Utils
{
    /// <summary>
    /// Null counts as exited. The current process and any exception count as still running.
    /// </summary>
    public static class ProcessUtils
    {
        /// <summary>
        /// Safe version that doesn't throw exceptions like the regular HasExited can.
        /// </summary>
        /// <returns>True if the process is not assigned or the process has exited.</returns>
        public static bool HasExited(Process process)
        {
            if (process == null) {
                return true;
            }

            try {
                // The current process is never reported as exited.
                if (process.Id != Process.GetCurrentProcess().Id) {
                    return process.HasExited;
                }

                return false;
            } catch {
                return false;
            }
        }
    }
}
