/*
 * Runs the tool entry's command line through /bin/sh -c and captures both output streams. It then
 * waits up to TimeoutMilliseconds. On timeout the process is killed and the result is marked timed
 * out, carrying whatever was written so far.
 */
using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Runs the tool's command line with /bin/sh and collects what it writes; it is stopped after its timeout.
    /// </summary>
    public class CommandLineSessionToolRunner : BaseSessionToolRunner
    {
        public int TimeoutMilliseconds { get; set; } = 60000;

        public override ToolExecuteResult Execute(Connection sessionTool, Connection currentConnection)
        {
            var startInfo = new ProcessStartInfo("/bin/sh") { RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add("-c");
            // The whole command line goes as one argument after -c, so the shell does the parsing;
            // a null command line runs an empty script.
            startInfo.ArgumentList.Add(sessionTool.Tools.CommandLine ?? string.Empty);

            using var process = Process.Start(startInfo);
            // Both streams are read before the wait, so a child filling one pipe does not stall.
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();

            if (!process.WaitForExit(TimeoutMilliseconds))
            {
                // true also kills the child's descendants.
                process.Kill(true);
                return new ToolExecuteResult { TimedOut = true, Output = output.Result, Error = error.Result };
            }

            return new ToolExecuteResult { ExitCode = process.ExitCode, Output = output.Result, Error = error.Result };
        }
    }
}
