namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What running a session tool gave: its output, its exit code, whether it was stopped for taking too long.
    /// </summary>
    public class ToolExecuteResult
    {
        public string Error { get; set; }

        public int ExitCode { get; set; }

        public string Output { get; set; }

        public bool TimedOut { get; set; }
    }
}
