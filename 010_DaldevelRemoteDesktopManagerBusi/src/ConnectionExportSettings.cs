using System.Security;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an export of entries to an RDM file holds: the credentials, the entries they use, a master key.
    /// </summary>
    public class ConnectionExportSettings
    {
        public bool IncludeCredentials { get; set; }

        /// <summary>
        /// The credential entries that the exported entries use are exported with them.
        /// </summary>
        public bool IncludeRelated { get; set; }

        /// <summary>
        /// When set, the entries are written encrypted under this key.
        /// </summary>
        public SecureString MasterKey { get; set; }
    

        public bool IncludeAttachments { get; set; }

        public bool IncludeDocumentation { get; set; }

        public RDMExportVersion Version { get; set; } = RDMExportVersion.V9;

        /// <summary>
        /// The export is written to the entries' logs.
        /// </summary>
        public bool LogExport { get; set; }
}
}
