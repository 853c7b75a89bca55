namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// A process that is given the clipboard's content after a delay (its name and command line: either left empty
    /// matches any).
    /// </summary>
    public class ClipboardDelayConfiguration : ClipboardBlacklistConfiguration
    {
        public int DelayInMilliseconds { get; set; }
    }
}
