namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A process that read the clipboard: the clipboard diagnostic report lists those let through and those kept out.
    /// </summary>
    public class ClipboardRequesterInformation
    {
        /// <summary>
        /// The process ID.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string CommandLine { get; set; }

        /// <summary>
        /// The process asked for the clipboard's content (rather than being told of a change).
        /// </summary>
        public bool Requester { get; set; }

        /// <summary>
        /// The process read a format that the app marks as private to it.
        /// </summary>
        public bool PrivateFormatViolation { get; set; }
    }
}
