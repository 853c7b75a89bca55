namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The comment (and ticket) that the user gave when asked why an entry is opened or read; logged with the action.
    /// </summary>
    public class OpenSessionComment
    {
        public string Comment { get; set; }

        public string TicketNumber { get; set; }
    }
}
