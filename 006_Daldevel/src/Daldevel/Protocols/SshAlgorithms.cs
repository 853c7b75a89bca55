namespace Daldevel.Protocols
{
    /// <summary>
    /// The algorithm names that an SSH client offers, each kind in the order of preference.
    /// </summary>
    public class SshAlgorithms
    {
        public string[] Ciphers { get; set; }

        public string[] HostKeys { get; set; }

        public string[] KeyExchanges { get; set; }

        public string[] Macs { get; set; }
    }
}
