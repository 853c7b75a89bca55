/*
 * Exposes private key handling through IPrivateKeyService: deriving a public key, and applying or
 * resolving a connection's key. Each call goes to the static PrivateKeyManager unchanged.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;


namespace Daldevel.RemoteDesktopManager.Services
{
    public class PrivateKeyService : IPrivateKeyService
    {
        public string ServiceName => nameof(PrivateKeyService);

        public string GetPublicKeyFromPrivateKey(ConnectionEngine engine, string privateKey, string privateKeyPassPhrase, bool privateKeyPromptForPassPhrase)
        {
            return PrivateKeyManager.GetPublicKeyFromPrivateKey(engine, privateKey, privateKeyPassPhrase, privateKeyPromptForPassPhrase);
        }

        /// <summary>
        /// The default destination combines the GatewayCaller and GatewayDestination flags, so both
        /// apply unless the caller passes a narrower value.
        /// </summary>
        public void ApplyPrivateKey(ConnectionEngine engine, Connection connection, Connection owner, CredentialRepositoryDestination destination = CredentialRepositoryDestination.GatewayCaller | CredentialRepositoryDestination.GatewayDestination)
        {
            PrivateKeyManager.ApplyPrivateKey(engine, connection, owner, destination);
        }

        /// <summary>
        /// Uses the same combined default destination as ApplyPrivateKey, so both methods target
        /// the same repositories when called without it.
        /// </summary>
        public DataPrivateKey ResolvePrivateKey(ConnectionEngine engine, Connection connection, Connection owner, CredentialRepositoryDestination destination = CredentialRepositoryDestination.GatewayCaller | CredentialRepositoryDestination.GatewayDestination)
        {
            return PrivateKeyManager.ResolvePrivateKey(engine, connection, owner, destination);
        }
    }
}
