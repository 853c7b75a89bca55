using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Starts a program, or opens a file or a link with the application the system gives it.
    /// </summary>
    public static class ProcessManager
    {
        public static Process Start(string fileName, string arguments, bool useShellExecute, bool waitForExit, int timeout, bool hidden)
        {
            var info = new ProcessStartInfo(fileName, arguments) { UseShellExecute = useShellExecute, CreateNoWindow = hidden };
            var process = Process.Start(info);

            if (waitForExit && process != null)
            {
                if (timeout > 0)
                {
                    process.WaitForExit(timeout);
                }
                else
                {
                    process.WaitForExit();
                }
            }

            return process;
        }
    }
}
