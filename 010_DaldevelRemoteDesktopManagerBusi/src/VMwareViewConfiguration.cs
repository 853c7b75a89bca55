namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a VMware Horizon session: the server, the desktop and its screen.
    /// </summary>
    public class VMwareViewConfiguration : BaseAddOnConfiguration<VMwareViewConfiguration>
    {
        public VMwareViewScreenSize VMwareViewScreenSize { get; set; }

        public int CustomHeight { get; set; }

        public int CustomWidth { get; set; }

        public string DesktopLayout { get; set; }

        public string DesktopName { get; set; }

        public string DesktopProtocol { get; set; }

        public string DomainName { get; set; }

        public bool LogInAsCurrentUser { get; set; }

        public string Port { get; set; }

        public string Server { get; set; }

        public string UserName { get; set; }
    }
}
