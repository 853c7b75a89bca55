/*
 * Adds bearer and platform headers to each hub request and retries once after refreshing tokens
 * when the server answers 401. The handler looks up the user's sign-in record in the shared list
 * on every send, so later requests pick up updated tokens. Refresh uses the cached or discovered
 * token endpoint and writes the new tokens back into that record. Failures are reported through
 * the static exception callback in HubAuthenticationManager.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core.Authentication;
using Daldevel.Utils;
using Duende.IdentityModel.Client;

namespace Daldevel.Hub.Core.Delegate
{
    public class HubClientDelegate : DelegatingHandler
    {
        private readonly string username;
        private readonly string version;

        public HubClientDelegate(string username, string version)
        {
            // The inner handler decompresses gzip and deflate responses before they reach callers.
            InnerHandler = new HttpClientHandler()
            {
                AutomaticDecompression = System.Net.DecompressionMethods.Deflate |
                                         System.Net.DecompressionMethods.GZip
            };
            // A null username becomes empty and then matches only records whose email is empty.
            this.username = username ?? string.Empty;
            this.version = version;
        }

        /// <summary>
        /// Returns an empty pair on any failure (no endpoint, no record, an error response or an
        /// exception), so callers test the access token for emptiness.
        /// </summary>
        public async Task<(string refreshToken, string accessToken)> RefreshTokenWithoutAuthenticationContext(
            string refreshToken)
        {
            var client = HttpUtils.CreateHttpClient();

            try
            {
                var tokenEndPoint =
                    await LucidAuthenticationManager.GetTokenEndpoint(
                        username);
                // A missing endpoint is reported through the shared callback; the missing record
                // below is not.
                if (tokenEndPoint == string.Empty)
                {
                    HubAuthenticationManager.OnHandleException?.Invoke(this,
                        new Exception("Unable to connect to Daldevel account."));
                    return (string.Empty, string.Empty);
                }

                var lucidInfo = LucidAuthenticationManager.LucidAuthenticationInformations
                    .FirstOrDefault(a => a.CurrentUserEmail == username);
                if (lucidInfo == null)
                {
                    return (string.Empty, string.Empty);
                }

                //*** Duende **//
                var refreshTokenRequest = new RefreshTokenRequest
                {
                    Address = tokenEndPoint,
                    ClientId = lucidInfo.ClientID ?? string.Empty,
                    ClientCredentialStyle = ClientCredentialStyle.PostBody,
                    RefreshToken = refreshToken ?? string.Empty,
                    Parameters = new Parameters()
                };

                // The client id is sent in the form body, and no client secret is set.
                var response = await client.RequestRefreshTokenAsync(refreshTokenRequest);

                return response.IsError
                    ? (string.Empty, string.Empty)
                    : (response.RefreshToken, response.AccessToken);
            }
            catch (Exception e)
            {
                HubAuthenticationManager.OnHandleException?.Invoke(this, e);
                return (string.Empty, string.Empty);
            }
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            var lucidAuthInformation = LucidAuthenticationManager.LucidAuthenticationInformations
                .FirstOrDefault(a => a.CurrentUserEmail == username);
            if (lucidAuthInformation == null)
            {
                // This response is built locally without contacting the server, so callers see 401
                // when no record exists.
                return new HttpResponseMessage(System.Net.HttpStatusCode.Unauthorized);
            }

            SetCustomHeaders(request, lucidAuthInformation, this.version);
            var response = await base.SendAsync(request, cancellationToken);

            // Any status other than 401, including other errors, is returned unchanged.
            if (response.StatusCode != System.Net.HttpStatusCode.Unauthorized)
            {
                return response;
            }

            var (refreshToken, accessToken) =
                await RefreshTokenWithoutAuthenticationContext(lucidAuthInformation.RefreshToken);
            if (string.IsNullOrEmpty(accessToken))
            {
                // When refresh fails, the original 401 response is returned.
                return response;
            }

            // The tokens are written to the shared record, so other clients for this user also use
            // them.
            lucidAuthInformation.AccessToken = accessToken;
            lucidAuthInformation.RefreshToken = refreshToken;
            // Headers are set again on the same request object. The retry happens at most once,
            // and its response is returned whatever its status.
            SetCustomHeaders(request, lucidAuthInformation, this.version);

            try
            {
                return await base.SendAsync(request, cancellationToken);
            }
            catch (Exception e)
            {
                // Only errors from the retry are reported before being rethrown; exceptions from
                // the first send propagate without the callback.
                HubAuthenticationManager.OnHandleException?.Invoke(this, e);
                throw;
            }
        }

        private static void SetCustomHeaders(HttpRequestMessage request, LucidAuthenticationInformation lucidAuthInformation, string version)
        {
            if (lucidAuthInformation == null)
            {
                return;
            }

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", lucidAuthInformation.AccessToken);
            // Removed before Add because the same request is sent twice on retry, and Add would
            // otherwise stack duplicate values.
            request.Headers.Remove("hub-platform");
            request.Headers.Remove("hub-platform-version");
            request.Headers.Add("hub-platform", "5");
            request.Headers.Add("hub-platform-version", version);
        }
    }
}
