namespace Daldevel.RemoteDesktopManager.Business.Connectors.Results
{
    /// <summary>
    /// A session that has closed: its entry, and the entry it was opened from when it ran a copy.
    /// </summary>
    public class ConnectionResult
    {
        public Connection Connection { get; set; }

        public string OriginalConnectionID { get; set; }
    }
}
