using Azure.Core;

namespace Daldevel.Az
{
    /// <summary>
    /// The bearer tokens of the Azure calls, from the credential that the user signed in with (an Azure.Identity
    /// credential: client secret, device code, managed identity...).
    /// </summary>
    public class AzureAuthenticator
    {
        private readonly TokenCredential credential;

        public AzureAuthenticator(TokenCredential credential)
        {
            this.credential = credential;
        }

        /// <summary>
        /// A token for the scope, of the credential's own tenant unless one is given.
        /// </summary>
        public string GetToken(string scope, string? tenantId)
        {
            return this.credential.GetToken(new TokenRequestContext(new[] { scope }, tenantId: tenantId), CancellationToken.None).Token;
        }
    }
}
