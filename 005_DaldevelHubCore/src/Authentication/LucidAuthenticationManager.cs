/*
 * Keeps the shared list of per-user sign-in records and derives login settings and the token
 * endpoint from it. Records are matched by CurrentUserEmail, and the token endpoint found by
 * discovery is cached on the matching record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Daldevel.Utils;
using Duende.IdentityModel.Client;

namespace Daldevel.Hub.Core.Authentication
{
    public static class LucidAuthenticationManager
    {
        /// <summary>
        /// Static and shared by all callers; the FirstOrDefault lookups return the first record
        /// when two share an email.
        /// </summary>
        public static List<LucidAuthenticationInformation> LucidAuthenticationInformations { get; set; } = [];

        public static (string authority, string client, string redirectUri) GetLoginParameters(string host, bool isStaging = false)
        {
            // Staging values are chosen only when the machine name contains the fixed marker
            // (case-insensitive) and either the host contains one of the two fragments or
            // isStaging is set. With isStaging true on any other machine, production values are
            // still returned.
            return Environment.MachineName.Contains("DALDEVEL", StringComparison.InvariantCultureIgnoreCase) &&
                   ((host.Contains(".xyz", StringComparison.InvariantCultureIgnoreCase) || host.Contains("localhost", StringComparison.InvariantCultureIgnoreCase)) || isStaging)
                   ? ("https://login.staging.example",
                    "YOUR_STAGING_CLIENT_ID",
                    "https://login.staging.example/op/success")
                : ("https://login.example",
                    "YOUR_CLIENT_ID",
                    "https://login.example/op/success");
        }

        public static async Task<string> GetTokenEndpoint(string username)
        {
            var lucidInfo = LucidAuthenticationInformations.FirstOrDefault(a => a.CurrentUserEmail == username);
            if (lucidInfo == null)
            {
                return string.Empty;
            }

            // Discovery runs only while no endpoint is cached. A successful response with no token
            // endpoint leaves the record unchanged, so discovery runs again on the next call.
            if (string.IsNullOrEmpty(lucidInfo.TokenEndpoint))
            {
                var client = HttpUtils.CreateHttpClient();
                var discoveryDocumentResponse = await client.GetDiscoveryDocumentAsync(
                    new DiscoveryDocumentRequest
                    {
                        Address = lucidInfo.Authority,
                        Policy = new DiscoveryPolicy()
                    });

                // An empty string tells callers that the lookup failed.
                if (discoveryDocumentResponse.IsError)
                {
                    return string.Empty;
                }

                if (discoveryDocumentResponse.TokenEndpoint != null)
                {
                    lucidInfo.TokenEndpoint = discoveryDocumentResponse.TokenEndpoint;
                }
            }

            return lucidInfo.TokenEndpoint;
        }
    }
}
