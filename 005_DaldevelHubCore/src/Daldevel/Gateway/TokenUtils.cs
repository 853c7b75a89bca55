/*
 * Builds a scope token for a gateway. ScopeClaims supplies the gateway ID and the scope. Sign
 * wraps them with issue, not-before and expiry times and a fresh token ID, then signs the header
 * and payload with the RSA key held by a PrivateKey. All three parts are Base64Url without
 * padding, joined by dots.
 */
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Daldevel.Picky;
using Newtonsoft.Json;

namespace Daldevel.Gateway.Utils
{
    /// <summary>
    /// The claims of a scope token: which gateway, what for.
    /// </summary>
    public class ScopeClaims
    {
        public ScopeClaims(Guid gatewayId, string scope)
        {
            GatewayId = gatewayId;
            Scope = scope;
        }

        public Guid GatewayId { get; }

        public string Scope { get; }
    }

    public class TokenResult
    {
        public string Token { get; set; }
    }

    /// <summary>
    /// Makes the gateway's tokens: JWTs signed with RS256 by the Hub's gateway key, valid for five minutes.
    /// </summary>
    public static class TokenUtils
    {
        public static TokenResult Sign(ScopeClaims claims, PrivateKey privateKey)
        {
            // One timestamp feeds iat, nbf and exp, so the token is valid for 300 seconds from the
            // second it is signed; for example, a now of 1000 gives an exp of 1300.
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var header = new Dictionary<string, object> { ["alg"] = "RS256", ["typ"] = "JWT", ["cty"] = "SCOPE" };
            var payload = new Dictionary<string, object>
            {
                ["jet_gw_id"] = claims.GatewayId,
                ["scope"] = claims.Scope,
                ["iat"] = now,
                ["nbf"] = now,
                ["exp"] = now + 300,
                ["jti"] = Guid.NewGuid()
            };
            // The signed input is the two encoded parts joined by a dot. Base64Url text is pure
            // ASCII, so its ASCII bytes are the same bytes a verifier hashes.
            var content = Encode(JsonConvert.SerializeObject(header)) + "." + Encode(JsonConvert.SerializeObject(payload));
            var signature = privateKey.Rsa.SignData(Encoding.ASCII.GetBytes(content), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return new TokenResult { Token = content + "." + Base64Url.EncodeToString(signature) };
        }

        private static string Encode(string json)
        {
            return Base64Url.EncodeToString(Encoding.UTF8.GetBytes(json));
        }
    }
}
