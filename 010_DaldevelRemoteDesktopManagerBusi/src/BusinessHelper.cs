namespace Daldevel.RemoteDesktopManager.Business
{
    public static class BusinessHelper
    {
        /// <summary>
        /// The value of a property of the object, or of its container property when one is named.
        /// </summary>
        public static object GetProperty(object value, string containerName, string propertyName)
        {
            // A missing container property turns the value into null. The value must not be null
            // when a container is named.
            if (!string.IsNullOrEmpty(containerName))
                value = value.GetType().GetProperty(containerName)?.GetValue(value);

            return Daldevel.Utils.ReflectionUtils.GetPropertyValue(value, propertyName);
        }

        /// <summary>
        /// Where the registry says an application is installed; macOS has no registry, so the usual folder.
        /// </summary>
        public static string GetRegistryInstallPath(string applicationName, string defaultPath)
        {
            return defaultPath;
        }

        /// <summary>
        /// Runs a command line (its variables expanded) through the shell, after waiting the given seconds, in the home folder
        /// when asked; it waits for the end when asked (timeout in seconds, 0 for none) and shows an error when it fails and
        /// the result is checked (false then). Running as administrator and pausing at the end are Windows' ways, not taken here.
        /// </summary>
        public static bool RunCommandLine(RemoteDesktopManager.ConnectionEngine engine, string commandLine, bool useDefaultWorkingDirectory, bool waitForExit = false, int timeout = 0, bool runAsAdmin = false, bool validateResult = false, bool pause = false, int waitBeforeStart = 0)
        {
            // Seconds are turned into milliseconds, and the calling thread blocks meanwhile.
            if (waitBeforeStart > 0)
                System.Threading.Thread.Sleep(waitBeforeStart * 1000);

            // ArgumentList passes the whole command as the single argument of sh -c, so quoting
            // and splitting are the shell's.
            var startInfo = new System.Diagnostics.ProcessStartInfo("/bin/sh") { UseShellExecute = false };
            startInfo.ArgumentList.Add("-c");
            startInfo.ArgumentList.Add(RemoteDesktopManager.Managers.VariableManager.ExpandVariables(engine, commandLine));
            // Without this, the process inherits the app's current folder.
            if (useDefaultWorkingDirectory)
                startInfo.WorkingDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);

            using var process = System.Diagnostics.Process.Start(startInfo);

            // Without waiting, the start alone counts as success, and the exit code is never seen.
            if (!waitForExit)
                return true;

            // Seconds become milliseconds, and -1 waits without limit.
            if (!process.WaitForExit(timeout > 0 ? timeout * 1000 : -1))
            {
                // Kill(true) also ends the processes the shell started. Without validateResult, a
                // timeout still returns true.
                process.Kill(true);
                if (validateResult)
                {
                    RemoteDesktopManager.Kernel.UIService.ShowErrorMessage($"{commandLine}: timed out");
                    return false;
                }
            }
            else if (validateResult && process.ExitCode != 0)
            {
                RemoteDesktopManager.Kernel.UIService.ShowErrorMessage($"{commandLine}: exit code {process.ExitCode}");
                return false;
            }

            return true;
        }
    }
}
