/*
 * Converts hub gateway records between encrypted and decrypted forms and builds client
 * configurations for reaching a gateway. Encryption and decryption use the hub key, with JSON as
 * the inner format. EncryptGateway copies name and public key id from metadata into the payload
 * before encrypting it. CreateConfiguration signs an optional scope token and installs a TLS
 * callback. That callback accepts a certificate either by its stored thumbprint or by an online
 * revocation-checked chain, and records rejections in an optional probe.
 */
using Daldevel.Cryptography;
using Daldevel.Gateway.Client.Client;
using Daldevel.Gateway.Utils;
using Daldevel.Hub.Clients;
using Daldevel.Picky;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Resources;
using Daldevel.Server.ApiWrapper.Models.Gateway;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using X509Certificate = System.Security.Cryptography.X509Certificates.X509Certificate;

namespace Daldevel.Hub.Core
{
    public static class HubGatewayUtils
    {
        public static Configuration CreateConfiguration(
            DaldevelGateway gateway,
            PrivateKey privateKey,
			GatewayAccessScope? scope,
            GatewayCertificateValidityProbe probe = null,
            string gatewayHealthGatewayId = null)
        {
            // The health id replaces the gateway's own id in the token only when it parses as a
            // Guid; null or malformed values fall back to gateway.ID.
            var isValidHealthGuid = Guid.TryParse(gatewayHealthGatewayId, out var _guid);

            return new Configuration {
				BasePath = gateway.Host,
				AccessToken = (scope != null ? GenerateScopeToken(gateway, privateKey, scope.Value, isValidHealthGuid ? _guid : null).Token : null) ?? string.Empty,
                RemoteCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
                    certificate is not null && chain is not null
                    && ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) == 0
                        || ((X509Certificate2)certificate).Thumbprint == gateway.CertificateThumbprint)
                    && GatewayCertificateValidation(gateway, (X509Certificate2)certificate, chain, probe)
            };
        }

        public static HubDecryptedGateway DecryptGateway(Hub.Clients.Gateway gateway, byte[] hubKey)
        {
            var decryptedGateway = new HubDecryptedGateway(gateway);
            string json = Managed.DecryptWithKeyAsUtf8String(gateway.Data, hubKey);
            decryptedGateway.Gateway = JsonConvert.DeserializeObject<DaldevelGateway>(json);
            return decryptedGateway;
        }

        public static HubDecryptedGatewaySettings DecryptGatewaySettings(GatewaySettings settings,
            byte[] hubKey)
        {
            var hubDecryptedGatewaySettings = new HubDecryptedGatewaySettings();
            hubDecryptedGatewaySettings.Audit = settings.Audit;
            hubDecryptedGatewaySettings.PublicKey = settings.PublicKey;
            // Settings without an encrypted private key leave PrivateKey unset.
            if (!string.IsNullOrEmpty(settings.EncryptedPrivateKey))
            {
                hubDecryptedGatewaySettings.PrivateKey = Managed.DecryptWithKeyAsUtf8String(settings.EncryptedPrivateKey, hubKey);
            }

            return hubDecryptedGatewaySettings;
        }

        public static Hub.Clients.Gateway EncryptGateway(HubDecryptedGateway decryptedGateway, byte[] hubKey, bool isNew = false)
        {
            var gatewayEx = new Hub.Clients.Gateway()
            {
                Metadata = decryptedGateway.Metadata,
                Permissions = decryptedGateway.Permissions,
                IsFarmMember = decryptedGateway.IsFarmMember
            };

            // A new gateway gets a fresh id, which is also written into the inner payload so the
            // encrypted data and the outer record agree.
            if (isNew)
            {
                gatewayEx.Id = Guid.NewGuid();
                gatewayEx.Audit = new Audit();

				if (decryptedGateway.Gateway is not null)
                    decryptedGateway.Gateway.ID = gatewayEx.Id;

				// The settings' private key is encrypted into metadata only for new gateways that
				// have metadata.
				if (gatewayEx.Metadata != null)
                    gatewayEx.Metadata.EncryptedPrivateKey = Managed.EncryptWithKeyAsBase64String(decryptedGateway.Settings?.PrivateKey, hubKey);
            }
            else
            {
                gatewayEx.Id = decryptedGateway.Id;
            }

            // Name and public key id from metadata replace whatever the payload held before it is
            // serialized and encrypted.
            if (gatewayEx.Metadata != null && decryptedGateway.Gateway != null)
            {
                decryptedGateway.Gateway.Name = gatewayEx.Metadata.Name;
                decryptedGateway.Gateway.PublicKeyId = gatewayEx.Metadata.PublicKeyId;
            }

            string data = JsonConvert.SerializeObject(decryptedGateway.Gateway);
            gatewayEx.Data = Managed.EncryptWithKeyAsBase64String(data, hubKey);

            return gatewayEx;
        }

        public static GatewaySettings EncryptGatewaySettings(HubDecryptedGatewaySettings decryptedGatewaySettings, byte[] hubKey)
        {
            return new GatewaySettings()
            {
                PublicKey = decryptedGatewaySettings.PublicKey,
                EncryptedPrivateKey = Managed.EncryptWithKeyAsBase64String(decryptedGatewaySettings.PrivateKey, hubKey)
            };
        }

        public static string GenerateGatewayPublicKeyData(PrivateKey privateKey)
        {
            byte[] publicKeyPemData = privateKey.ToPublicKey().ToPem().ToData();
            // The public key's PEM bytes are Base64-encoded and prefixed with the letter M.
            return "M" + Cryptography.Utils.EncodeToBase64String(publicKeyPemData);
        }

        /// <summary>
        /// Callers pass this in to learn whether validation rejected a certificate through its
        /// chain status.
        /// </summary>
        public class GatewayCertificateValidityProbe
        {
            public bool CertificateIsRevoked;
        }

        private static bool GatewayCertificateValidation(
            DaldevelGateway gateway,
            X509Certificate2 certificate,
            X509Chain chain,
            GatewayCertificateValidityProbe probe
            )
        {
            // A matching stored thumbprint skips chain building and revocation checks.
            if (certificate.Thumbprint == gateway.CertificateThumbprint)
            {
                return true;
            }

            // Changes the policy of the chain passed in by the TLS callback, so Build checks
            // revocation online for every certificate except the root.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;

            if (chain.Build(certificate))
            {
                return true;
            }

            foreach (var chainStatus in chain.ChainStatus)
            {
                // Only offline or unknown revocation status, alone or both combined, is tolerated;
                // any other flag rejects the certificate.
                var isOk = chainStatus.Status switch
                {
                    X509ChainStatusFlags.OfflineRevocation or X509ChainStatusFlags.RevocationStatusUnknown => true,

                    X509ChainStatusFlags.OfflineRevocation | X509ChainStatusFlags.RevocationStatusUnknown => true,

                    _ => false
                };

                if (!isOk)
                {
                    if (probe is not null)
                    {
                        // Set for any rejected status, not only for revocation.
                        probe.CertificateIsRevoked = true;
                    }

                    return false;
                }
            }

            return true;
        }

        private static TokenResult GenerateScopeToken(
            DaldevelGateway gateway,
            PrivateKey privateKey,
            GatewayAccessScope scope,
            Guid? gatewayId
            )
        {
            // Signs with the given private key; the claim uses gatewayId when it is given and
            // otherwise the gateway's own id.
            return TokenUtils.Sign(new ScopeClaims(gatewayId ?? gateway.ID, scope.ToAccessScope()), privateKey);
        }
    }
}
