namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a ZOC session: the kind of connection and its host.
    /// </summary>
    public class ZocTerminalConfiguration : BaseAddOnConfiguration<ZocTerminalConfiguration>
    {
        public ZocTerminalMode Mode { get; set; }

        public string HostName { get; set; }

        public string OtherParameters { get; set; }

        public string Password { get; set; }

        public string SSHKeyFilePath { get; set; }

        public bool Tabbed { get; set; }

        public string UserName { get; set; }
    }
}
