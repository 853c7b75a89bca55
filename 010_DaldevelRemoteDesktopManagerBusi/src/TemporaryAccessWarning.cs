namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A temporary access that the user was granted on an entry, shown above it in the HTML overview.
    /// </summary>
    public class TemporaryAccessWarning
    {
        public string Title { get; set; }

        public string Details { get; set; }
    }
}
