/*
 * Signs a user in to a hub in two rounds. ConnectToHub finds the user's stored sign-in record by
 * email and builds a client with no hub key, which it uses to check the server version and run
 * pre-login. It then unwraps the hub key in two asymmetric steps, rebuilds the client with a
 * hub-hash header derived from that key, and logs in; the response carries that client and key.
 * InitHubClient also stores the exception callback in a static property that the request handler
 * reads, so the most recent call sets it for every client.
 */
using Daldevel.Cryptography;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core.Delegate;
using Daldevel.Hub.Core.Entities;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Daldevel.Hub.Core.Authentication
{
    public static class HubAuthenticationManager
    {
        /// <summary>
        /// Shared by every client: each InitHubClient call overwrites it, and HubClientDelegate
        /// reads it when a token refresh or a retried request fails.
        /// </summary>
        public static EventHandler<Exception> OnHandleException { get; private set; }

        public static async Task<HubAuthenticationResponse> ConnectToHub(string host, string username, string version, EventHandler<Exception> onHandleException = null)
        {
            var lucidAuthInformation = LucidAuthenticationManager.LucidAuthenticationInformations.FirstOrDefault(a => a.CurrentUserEmail == username);
            if (lucidAuthInformation == null)
            {
                return new HubAuthenticationResponse() { ErrorMessage = "Could not find lucid authentication", isSuccess = false };
            }

            var hubClient = InitHubClient(host, username, version, onHandleException);
            // A version string that Version cannot parse throws out of this method, because this
            // call is outside any try. Example: "2019.4.0" has Major 2019 and is rejected below.
            var serverVersion = new Version(await hubClient.GetVersionAsync());
            if (serverVersion.Major < 2020)
            {
                return new HubAuthenticationResponse() { ErrorMessage = MsgResources.YourDaldevelPasswordHubVersionIsOutdatedPleaseUseMigratorToUpgrade, isSuccess = false };
            }

            AuthenticationResult preLoginResult;
            try
            {
                preLoginResult = await hubClient.PreLoginAsync();
            }
            catch (Exception ex)
            {
                return new HubAuthenticationResponse() { ErrorMessage = "Unknown error: " + ex.Message, isSuccess = false };
            }

            // A null IsEnabled counts as disabled, as do a missing user and a missing encrypted
            // hub key.
            if (preLoginResult?.AuthenticatedUser is null || preLoginResult.EncryptedHubKey == null || preLoginResult.AuthenticatedUser.IsEnabled is not true)
            {
                return new HubAuthenticationResponse() { ErrorMessage = "Access denied", isSuccess = false };
            }

			byte[] hubKey;
			try
			{
				// The stored private key is first decrypted with the key pair's private key, and
				// the result then decrypts the hub key sent by pre-login; a failure in either step
				// gives the invitation message.
				var userKey = Managed.DecryptAsymmetric(Cryptography.Utils.DecodeFromBase64Url(lucidAuthInformation.EncryptedUserPrivateKey),
					lucidAuthInformation.KeyPair?.PrivateKey, null);
				var hubKeyEncrypted = Cryptography.Utils.DecodeFromBase64(preLoginResult.EncryptedHubKey);
				hubKey = Managed.DecryptAsymmetric(hubKeyEncrypted, userKey, null);
			}
            catch (Exception e)
            {
                BusinessManager.LogService.LogDebug(e);
                return new HubAuthenticationResponse() { ErrorMessage = "Please contact your administrator to request an invitation.", isSuccess = false };
			}

			if (hubKey == null)
			{
				return new HubAuthenticationResponse() { ErrorMessage = "Unknown error", isSuccess = false };
			}

			// The client is rebuilt because InitHubClient adds the hub-hash header only when it is
			// given a key.
			hubClient = InitHubClient(host, username, version, onHandleException, hubKey);
			var loginResult = await hubClient.LoginAsync();
			
            // Only status 200 counts as success.
            var isSuccess = loginResult.StatusCode == 200;
			return new HubAuthenticationResponse() { HubClient = hubClient, HubKey = hubKey, isSuccess = isSuccess, ErrorMessage = isSuccess ? string.Empty :  "Unknown error"};
        }

        public static HubClient InitHubClient(string host, string username, string version, EventHandler<Exception> onHandleException = null, byte[] hubkey = null)
        {
            var handler = new HubClientDelegate(username, version);
            var httpClient = HttpUtils.CreateHttpClient(handler);
            httpClient.Timeout = TimeSpan.FromMinutes(30);

            if (hubkey != null)
            {
                // Removing the header first leaves a single hub-hash value.
                httpClient.DefaultRequestHeaders.Remove("hub-hash");
                httpClient.DefaultRequestHeaders.Add("hub-hash", GetHubHash(hubkey));
            }

            var hubClient = new HubClient(host, httpClient);
            OnHandleException = onHandleException;
            return hubClient;
        }

        public static string GetHubHash(byte[] hubKey)
        {
            // Takes the last 5 of the 32 SHA-256 bytes; 5 bytes encode to 8 Base64 characters
            // ending in one '='.
            return Convert.ToBase64String(SHA256.HashData(hubKey)[^5..]);
        }
    }
}
