namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the Hub keeps about an entry: the version of the entry that was read.
    /// </summary>
    public class ConnectionHub
    {
        /// <summary>
        /// The version as read; it stays 0 until a reader sets it.
        /// </summary>
        public int Version { get; set; }
    }
}
