namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an entry is opened: the comment and ticket given for it.
    /// </summary>
    public class OpenConnectionParameter
    {
        public string Comment { get; set; }

        public string TicketNumber { get; set; }

        public OpenConnectionParameter(OpenConnectionMode mode)
        {
            Mode = mode;
        }

        public OpenConnectionMode Mode { get; }
    }
}
