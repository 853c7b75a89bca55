namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The VMware Remote Console settings of an entry: the server, the virtual machine and the console.
    /// </summary>
    public class VMRCConnection
    {
        public string Host { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string VMName { get; set; }

        public string VMid { get; set; }

        public string VMPathAndFile { get; set; }

        public VMWareConsoleType VMWareConsole { get; set; }
    }
}
