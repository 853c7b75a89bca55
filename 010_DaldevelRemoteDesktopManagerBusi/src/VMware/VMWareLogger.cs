namespace Daldevel.RemoteDesktopManager.Business.VMware
{
    /// <summary>
    /// Where the VMware helpers write their errors and debug messages.
    /// </summary>
    public class VMWareLogger
    {
        public Action<Exception> LogError { get; set; }

        public Action<string> LogDebug { get; set; }

        public Action<string> LogSilentError { get; set; }
    }
}
