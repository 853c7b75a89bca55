using System;
using System.Collections.Generic;

namespace Daldevel.Hub.Clients
{
    /// <summary>
    /// A gateway as the Hub keeps it: its metadata in clear, its settings (the app's DaldevelGateway) encrypted under the hub key.
    /// </summary>
    public class Gateway
    {
        public Guid Id { get; set; }

        public GatewayMetadata Metadata { get; set; }

        public string Data { get; set; }

        public Audit Audit { get; set; }

        /// <summary>The users allowed to use the gateway.</summary>
        public List<Guid> Permissions { get; set; }

        public bool IsFarmMember { get; set; }
    }

    public class GatewayMetadata
    {
        public string Name { get; set; }

        public string PublicKeyId { get; set; }

        /// <summary>The private key of the gateway's tokens, encrypted under the hub key.</summary>
        public string EncryptedPrivateKey { get; set; }
    }

    /// <summary>
    /// The key pair that signs the tokens of the Hub's gateways: the private key encrypted under the hub key.
    /// </summary>
    public class GatewaySettings
    {
        public Audit Audit { get; set; }

        public string PublicKey { get; set; }

        public string EncryptedPrivateKey { get; set; }
    }
}
