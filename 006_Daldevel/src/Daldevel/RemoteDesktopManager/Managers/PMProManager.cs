using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Reads accounts from a ManageEngine Password Manager Pro server (its REST API, with an API token); the tokens
    /// can be kept on this computer, in the keychain, and named by the entries.
    /// </summary>
    public static class PMProManager
    {
        /// <summary>
        /// The keychain service and account under which the token array is kept encrypted; renaming
        /// either loses access to the tokens already saved.
        /// </summary>
        public const string KeychainServiceName = "Remote Desktop Manager PMPro";
        public const string KeychainAccountName = "LocalTokens";

        public static string GetAccountName(CredentialsConnection connection)
        {
            // An empty path reads the account record itself.
            return GetDetail(connection, string.Empty, "ACCOUNT NAME");
        }

        public static PMProToken[] GetAllLocalTokens(ConnectionEngine engine)
        {
            // Nothing stored gives an empty array.
            return KeychainManager.LoadObjectFromEncryptedKeychainPassword<PMProToken[]>(KeychainServiceName, KeychainAccountName) ?? Array.Empty<PMProToken>();
        }

        public static string GetPassword(CredentialsConnection connection)
        {
            return GetDetail(connection, "/password", "PASSWORD");
        }

        /// <summary>
        /// The token that a local token's ID names; any other value is a token itself.
        /// </summary>
        public static string ResolveLocalToken(ConnectionEngine engine, string storedToken)
        {
            // IDs compare exactly; a value that no token's ID matches is sent as the token itself.
            return GetAllLocalTokens(engine).FirstOrDefault(t => t.ID == storedToken)?.Token ?? storedToken;
        }

        /// <summary>
        /// One detail of the entry's account; null, once logged, when the server refuses or cannot be reached.
        /// </summary>
        private static string GetDetail(CredentialsConnection connection, string path, string name)
        {
            using var client = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Get, $"{connection.Host.TrimEnd('/')}/restapi/json/v1/resources/{connection.ResourceID}/accounts/{connection.AccountID}{path}");
            request.Headers.Add("AUTHTOKEN", ResolveLocalToken(null, connection.ApiToken));
            try
            {
                // The body is read whatever the HTTP status, because a refusal also comes back as
                // operation.result.
                var operation = JsonDocument.Parse(client.Send(request).Content.ReadAsStringAsync().Result).RootElement.GetProperty("operation");
                var result = operation.GetProperty("result");
                // Only the exact text "Success" counts as success.
                if (result.GetProperty("status").GetString() == "Success")
                {
                    return operation.GetProperty("Details").GetProperty(name).GetString();
                }

                LogManager.LogError($"{nameof(PMProManager)}: {result.GetProperty("message").GetString()}");
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is JsonException || ex is InvalidOperationException || ex is System.Collections.Generic.KeyNotFoundException || ex is OperationCanceledException)
            {
                LogManager.LogError($"{nameof(PMProManager)}: {ex.Message}");
            }

            return null;
        }
    }
}
