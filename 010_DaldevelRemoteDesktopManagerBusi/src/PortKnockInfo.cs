namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A port-knocking sequence: the host, its knocks, the milliseconds between them, how much is told and the protocol.
    /// </summary>
    public class PortKnockInfo
    {
        public string Host { get; set; }

        public PortKnock[] Knocks { get; set; }

        public int VerboseLevel { get; set; }

        public int Interval { get; set; }

        public PortKnockProtocol Protocol { get; set; }
    }
}
