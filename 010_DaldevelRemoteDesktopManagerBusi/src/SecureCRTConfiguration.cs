namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a SecureCRT session: a shell to a host, or a saved session.
    /// </summary>
    public class SecureCRTConfiguration : BaseAddOnConfiguration<SecureCRTConfiguration>
    {
        public SecureCRTConnectMode ConnectMode { get; set; }

        public string Host { get; set; }

        public bool NewTab { get; set; }

        public string OtherParameters { get; set; }

        public string Password { get; set; }

        public string SessionName { get; set; }

        public string SessionTabName { get; set; }

        public string SharedSessionsDirectory { get; set; }

        public string UserName { get; set; }
    }
}
