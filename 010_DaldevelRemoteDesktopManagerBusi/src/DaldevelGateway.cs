using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A gateway that sessions go through: its address, the thumbprint of its certificate, and its token key.
    /// </summary>
    public class DaldevelGateway
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public string Host { get; set; }

        public string CertificateThumbprint { get; set; }

        public string PublicKeyId { get; set; }

        /// <summary>
        /// The gateway that an entry naming the default gateway goes through.
        /// </summary>
        public bool IsDefault { get; set; }
    }
}
