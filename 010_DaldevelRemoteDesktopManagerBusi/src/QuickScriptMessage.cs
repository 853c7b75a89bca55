namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The message a quick script shows before it runs.
    /// </summary>
    public class QuickScriptMessage
    {
        public string Message { get; set; }
    }
}
