namespace Daldevel.RemoteDesktopManager.Business.Connectors.Results
{
    /// <summary>
    /// A session: its entry, and the entry it was opened from when it ran a copy.
    /// </summary>
    public class ConnectionResult
    {
        public Connection Connection { get; set; }

        public string OriginalConnectionID { get; set; }

        public ConnectionResult()
        {
        }

        /// <summary>
        /// A session opened: the kind it opened as, its entry, how it was opened, and the program it runs in (none when
        /// another program was asked to open it).
        /// </summary>
        public ConnectionResult(ConnectionType connectionType, Connection connection, OpenConnectionMode openConnectionMode, System.Diagnostics.Process process, BusinessSessionRecordingParameters sessionRecordingParameters)
        {
            this.ConnectionType = connectionType;
            this.Connection = connection;
            this.OpenConnectionMode = openConnectionMode;
            this.Process = process;
            this.SessionRecordingParameters = sessionRecordingParameters;
        }

        public ConnectionType ConnectionType { get; set; }

        public OpenConnectionMode OpenConnectionMode { get; set; }

        public System.Diagnostics.Process Process { get; set; }

        public BusinessSessionRecordingParameters SessionRecordingParameters { get; set; }

        /// <summary>
        /// The VPN opened for the session, closed with it.
        /// </summary>
        public VpnResult VpnResult { get; set; }

        /// <summary>
        /// The helper program that runs an embedded RDP session.
        /// </summary>
        internal Daldevel.RemoteConnections.RDPProcess RDPProcess { get; set; }
    }
}
