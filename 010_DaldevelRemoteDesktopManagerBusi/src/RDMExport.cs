namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The content of an RDM file: its entries, in the clear or encrypted under a master key.
    /// </summary>
    public class RDMExport
    {
        public Connection[] Connections { get; set; }

        /// <summary>
        /// The entries (XML) encrypted under the master key of the export; empty when they are in the clear.
        /// </summary>
        public string ProtectedConnections { get; set; }
    }
}
