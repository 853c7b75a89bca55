namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an entry holds only while the app runs: never saved.
    /// </summary>
    public class TempConnectionData
    {
        /// <summary>
        /// The entry that this one was made from, for a tool that an older entry held.
        /// </summary>
        public Connection ParentLegacy { get; set; }

        /// <summary>
        /// The Jetsocat tunnel (a SOCKS5 proxy at Web.ProxyUrl and Web.ProxyPort) that runs for the entry while it is open.
        /// </summary>
        public System.Diagnostics.Process Jetsocat { get; set; }
    

        /// <summary>
        /// The entry was made on the fly (quick connect, the command line) and is not saved.
        /// </summary>
        public bool IsDynamic { get; set; }


        /// <summary>
        /// The entry was made by quick connect, for the host it was given.
        /// </summary>
        public bool IsQuickConnect { get; set; }

        public string QuickConnectValue { get; set; }
}
}
