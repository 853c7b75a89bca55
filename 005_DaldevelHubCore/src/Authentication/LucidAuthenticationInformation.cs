/*
 * Holds one user's sign-in state: tokens, identity provider settings, the wrapped private key and
 * its key pair. Records live in a shared list and are updated in place when tokens or the endpoint
 * change.
 */
using System;
using System.Net.Http;
using Daldevel.Cryptography;

namespace Daldevel.Hub.Core.Authentication
{
    public class LucidAuthenticationInformation
    {
        public string AccessToken { get; set; }
        public string Authority { get; set; }
        public string ClientID { get; set; }
        public string CurrentUserEmail { get; set; }
        public Guid? CurrentUserId { get; set; }
        public string EncryptedUserPrivateKey { get; set; }
        public HttpClient HttpClient { get; set; }
        public KeyPair KeyPair { get; set; }
        public string RefreshToken { get; set; }
        public string TokenEndpoint { get; set; }
    }
}
