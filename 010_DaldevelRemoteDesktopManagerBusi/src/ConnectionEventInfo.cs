namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One event of an entry (before or after it connects or disconnects): what it runs or shows, and how.
    /// </summary>
    public class ConnectionEventInfo
    {
        public ConnectionEventType EventType { get; set; }

        public string CommandLine { get; set; }

        public string ScriptFileName { get; set; }

        public string EmbeddedPowerShellScript { get; set; }

        public string PromptMessage { get; set; }

        public string MacroScriptConnectionID { get; set; }

        public string CopyToClipboard { get; set; }

        public bool UseDefaultWorkingDirectory { get; set; }

        public bool WaitForExit { get; set; }

        /// <summary>
        /// Seconds to wait for the command to end (0: no limit).
        /// </summary>
        public int Timeout { get; set; }

        public bool RunAsAdmin { get; set; }

        public bool Pause { get; set; }

        /// <summary>
        /// Seconds to wait before the command starts.
        /// </summary>
        public int WaitBeforeStart { get; set; }
    }
}
