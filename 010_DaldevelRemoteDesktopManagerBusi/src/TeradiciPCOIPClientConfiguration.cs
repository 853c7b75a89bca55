namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a Teradici PCoIP session: the host or broker, the desktop and the security policy.
    /// </summary>
    public class TeradiciPCOIPClientConfiguration : BaseAddOnConfiguration<TeradiciPCOIPClientConfiguration>
    {
        /// <summary>
        /// The certificate policy of the client.
        /// </summary>
        public enum TeradiciPCOIPClientSecurityMode
        {
            NotSet,

            FullSecurity,

            AllowConnectionBelowLevelOfSecurity,

            ReysetPolicy
        }

        public TeradiciPCOIPClientSecurityMode SecurityMode { get; set; }

        public string Domain { get; set; }

        public bool Headless { get; set; }

        public string Host { get; set; }

        public bool IsConnectionBroker { get; set; }

        public string Password { get; set; }

        public bool QuitAfterDisconnect { get; set; }

        public bool ShowMultiMonitorMenu { get; set; }

        public string UserName { get; set; }

        public string VMName { get; set; }
    }
}
