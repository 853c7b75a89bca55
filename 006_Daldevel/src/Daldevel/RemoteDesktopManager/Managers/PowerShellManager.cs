using System.Diagnostics;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Runs the PowerShell scripts of the entries.
    /// </summary>
    public static class PowerShellManager
    {
        /// <summary>
        /// Runs a script that uses the entry ($RDM... and $connection): pwsh runs it with the entry's name, host and user
        /// name in $RDMName, $RDMHost and $RDMUserName, and $connection holding the entry's name.
        /// </summary>
        public static void RunScript(ConnectionEngine engine, Connection connection, OpenSessionComment prompt, string script)
        {
            // A PowerShell single-quoted literal with its quotes doubled: O'Brien gives
            // 'O''Brien', and null gives ''.
            string Quote(string value) => "'" + (value ?? string.Empty).Replace("'", "''") + "'";
            // $connection holds the name only, not the entry.
            var variables = $"$RDMName={Quote(connection.Name)};$RDMHost={Quote(connection.Host)};$RDMUserName={Quote(connection.HostUserName)};$connection=$RDMName;";
            // The script comes with its double quotes escaped already; the values are escaped here.
            string Unexpanded(string value) => value.Replace("`", "\\`").Replace("$", "\\$");
            // Backslashes are doubled before the double quotes get theirs, so the backslashes
            // added for the quotes are not doubled again; ` and $ are escaped last, in both the
            // values and the script.
            BusinessHelper.RunCommandLine(engine, "pwsh -c \"" + Unexpanded(variables.Replace("\\", "\\\\").Replace("\"", "\\\"")) + Unexpanded(script) + "\"", true, waitForExit: true, validateResult: true);
        }

        /// <summary>
        /// The process is PowerShell: the module runs beside the application, so the single-instance rule does not apply.
        /// </summary>
        public static bool IsPowerShell => Process.GetCurrentProcess().ProcessName == "pwsh";
    }
}
