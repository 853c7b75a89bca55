using System;
using System.Collections.Generic;
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.Hub.Core
{
    /// <summary>
    /// A Hub gateway with its settings decrypted.
    /// </summary>
    public class HubDecryptedGateway
    {
        public HubDecryptedGateway()
        {
        }

        public HubDecryptedGateway(Clients.Gateway gateway)
        {
            Id = gateway.Id;
            Metadata = gateway.Metadata;
            Permissions = gateway.Permissions;
            IsFarmMember = gateway.IsFarmMember;
        }

        public Guid Id { get; set; }

        public GatewayMetadata Metadata { get; set; }

        public List<Guid> Permissions { get; set; }

        public bool IsFarmMember { get; set; }

        public DaldevelGateway Gateway { get; set; }

        public HubDecryptedGatewaySettings Settings { get; set; }
    }

    /// <summary>
    /// The Hub's gateway key pair with the private key decrypted (PEM).
    /// </summary>
    public class HubDecryptedGatewaySettings
    {
        public Audit Audit { get; set; }

        public string PublicKey { get; set; }

        public string PrivateKey { get; set; }
    }
}
