/*
 * Tests secret storage and cryptographic helpers: keychain save, load, replace and delete of bytes
 * and strings, objects stored encrypted under a machine value, argument checks, client certificate
 * lookup filtered by issuer, local authentication with the user's answer set through
 * LAContext.UserAnswer, salted encryption and hashing, OpenSSH public keys derived from private
 * keys, private-key resolution between an entry and its owner, and a passphrase security provider.
 * All keychain items use the service name "rdm-test".
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Foundation;
using LocalAuthentication;
using Security;

namespace Daldevel.Tests
{
    public class KeychainTests
    {
        [Fact]
        public void ASecretIsStoredReadBackReplacedAndDeleted()
        {
            var service = new KeychainService();
            Assert.True(service.SaveByteArrayToKeychain("rdm-test", "alice", new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, service.LoadByteArrayFromKeychain("rdm-test", "alice"));

            Assert.True(KeychainManager.SaveStringToKeychain("rdm-test", "bob", "first"));
            // Saving under an existing account replaces the value rather than failing.
            Assert.True(KeychainManager.SaveStringToKeychain("rdm-test", "bob", "second"));
            Assert.Equal("second", KeychainManager.LoadStringFromKeychain("rdm-test", "bob"));

            // Deleting returns true once; afterwards loading gives null and deleting again returns
            // false.
            Assert.True(KeychainManager.DeleteObjectFromKeychain("rdm-test", "bob"));
            Assert.Null(KeychainManager.LoadStringFromKeychain("rdm-test", "bob"));
            Assert.False(KeychainManager.DeleteObjectFromKeychain("rdm-test", "bob"));
        }

        [Fact]
        public void AnObjectIsKeptEncryptedUnderThisMachine()
        {
            var service = new KeychainService();
            // The last argument is a salt; the stored value is encrypted, so the raw keychain
            // string lacks the serialized text "<string>a".
            Assert.True(service.SaveObjectToEncryptedKeychainPassword("rdm-test", "object", new[] { "a", "b" }, "salt"));

            Assert.Equal(new[] { "a", "b" }, service.LoadObjectFromEncryptedKeychainPassword<string[]>("rdm-test", "object"));
            Assert.DoesNotContain("<string>a", KeychainManager.LoadStringFromKeychain("rdm-test", "object"));
            // Passing a different machine value as the third argument makes decryption throw a
            // CryptographicException; a missing item gives null.
            Assert.ThrowsAny<CryptographicException>(() => service.LoadObjectFromEncryptedKeychainPassword<string[]>("rdm-test", "object", "another-machine"));
            Assert.Null(service.LoadObjectFromEncryptedKeychainPassword<string[]>("rdm-test", "missing"));
        }

        [Fact]
        public void NamesAndValuesAreRequired()
        {
            // An empty service name, a null value or a null account throws ArgumentNullException,
            // while an empty string value only returns false.
            Assert.Throws<ArgumentNullException>(() => KeychainManager.SaveStringToKeychain("", "alice", "x"));
            Assert.Throws<ArgumentNullException>(() => KeychainManager.SaveByteArrayToKeychain("rdm-test", "alice", null));
            Assert.Throws<ArgumentNullException>(() => KeychainManager.LoadStringFromKeychain("rdm-test", null));
            Assert.False(KeychainManager.SaveStringToKeychain("rdm-test", "nobody", ""));
        }

        [Fact]
        public void AClientCertificateIsFoundPickedAndFilteredByItsIssuer()
        {
            // Builds a self-signed CA marked critical with CA basic constraints and no path length
            // limit, then a client certificate signed by it with serial 7, given its private key
            // so it can form an identity; both are added to the keychain.
            using var caKey = RSA.Create(2048);
            var caRequest = new CertificateRequest("CN=RDM Test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            using var ca = caRequest.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(10));
            using var clientKey = RSA.Create(2048);
            var client = new CertificateRequest("CN=alice", clientKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .Create(ca, DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(5), new byte[] { 7 }).CopyWithPrivateKey(clientKey);
            SecKeyChain.AddIdentity(SecIdentity.Import(client));
            SecKeyChain.AddIdentity(SecIdentity.Import(ca));

            // The client identity has its private key; a thumbprint matching no certificate is not
            // valid.
            Assert.True(KeychainManager.IsCertificateHasPrivateKey(client.Thumbprint));
            Assert.False(KeychainManager.IsValidateCertificate("00FF"));
            // SelectCertificate returns one of the installed thumbprints.
            Assert.Contains(new KeychainService().SelectCertificate("Pick one"), new[] { client.Thumbprint, ca.Thumbprint });

            // The protection space lists the CA's subject as an acceptable issuer, as a server's
            // client-certificate request does; the candidates are narrowed to identities issued by
            // it, which leaves the client.
            var space = new NSUrlProtectionSpace("127.0.0.1", null, new[] { NSData.FromArray(ca.SubjectName.RawData) });
            var candidates = KeychainManager.GetClientCertificateCandidates(space);
            Assert.True(candidates.HasIssuerFilters);
            Assert.Equal(client.Thumbprint, KeychainManager.SelectCertificate("Pick one", candidates.IdentityHandles));
            // With no issuer list, no identities are offered.
            Assert.Empty(KeychainManager.GetClientCertificateCandidates(new NSUrlProtectionSpace("127.0.0.1", null, null)).IdentityHandles);
        }

        [Fact]
        public void TheSystemAuthenticationIsRefusedUnlessTheUserAccepts()
        {
            // With no user answer set, the policy can't be evaluated and evaluation fails with an
            // error; UserAnswer true lets it succeed, and the finally block resets it for other
            // tests.
            Assert.False(LocalAuthenticationHelper.CanEvaluatePolicy(true).HasSucceeded);
            var refused = LocalAuthenticationHelper.EvaluatePolicy(true, "unlock");
            Assert.False(refused.HasSucceeded);
            Assert.True(refused.ReturnedError);

            LAContext.UserAnswer = true;
            try
            {
                Assert.True(LocalAuthenticationHelper.EvaluatePolicy(false, "unlock", "Use password").HasSucceeded);
            }
            finally
            {
                LAContext.UserAnswer = null;
            }
        }

        [Fact]
        public void SaltedValuesOpenOnlyWithTheirSalt()
        {
            var service = new UnsafeEncryptionService();
            // Encrypts with a passphrase and a salt; the same pair decrypts it.
            var secret = service.EncryptWithSalt("secret", "pass", "salt");

            Assert.Equal("secret", service.DecryptWithSalt(secret, "pass", "salt"));
            // With the wrong salt decryption either throws, leaving wrong null, or yields other
            // text; both differ from the secret.
            string wrong = null;
            try { wrong = service.DecryptWithSalt(secret, "pass", "pepper"); } catch (CryptographicException) { }   // padding rarely holds by chance
            Assert.NotEqual("secret", wrong);
            // CalculateMD5 returns the digest as 32 lowercase hex characters.
            Assert.Equal("5eb65d433a752f20d1da4eb86c784c8a", service.CalculateMD5("secret"));
            var hidden = new MemoryStream();
            // The keyed stream transform round-trips two bytes when the same key is used.
            service.Obfuscate(new MemoryStream(new byte[] { 4, 5 }), "k").CopyTo(hidden);
            Assert.Equal(new byte[] { 4, 5 }, service.Deobfuscate(hidden.ToArray(), "k"));
        }

        [Fact]
        public void APrivateKeyGivesItsOpenSshPublicKeyOnlyWithItsPassPhrase()
        {
            using var rsa = RSA.Create(2048);
            // Writes the RSA key as a passphrase-protected PKCS#8 PEM using AES-256-CBC, SHA-256
            // and 1000 iterations.
            var pem = new string(PemEncoding.Write("ENCRYPTED PRIVATE KEY", rsa.ExportEncryptedPkcs8PrivateKey("phrase", new PbeParameters(PbeEncryptionAlgorithm.Aes256Cbc, HashAlgorithmName.SHA256, 1000))));
            var service = new PrivateKeyService();

            // The right passphrase gives an "ssh-rsa " line whose Base64 blob contains the key's
            // modulus.
            var publicKey = service.GetPublicKeyFromPrivateKey(null, pem, "phrase", false);
            Assert.StartsWith("ssh-rsa ", publicKey);
            // Substring(8) drops the "ssh-rsa " prefix, and the modulus is compared as hex within
            // the decoded blob.
            Assert.Contains(Convert.ToHexString(rsa.ExportParameters(false).Modulus), Convert.ToHexString(Convert.FromBase64String(publicKey.Substring(8))));
            // A wrong passphrase gives null rather than an exception.
            Assert.Null(service.GetPublicKeyFromPrivateKey(null, pem, "wrong", true));
            using var ecdsa = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            // An unencrypted P-256 key needs no passphrase and gives an "ecdsa-sha2-nistp256 "
            // line.
            Assert.StartsWith("ecdsa-sha2-nistp256 ", service.GetPublicKeyFromPrivateKey(null, ecdsa.ExportECPrivateKeyPem(), null, false));
        }

        [Fact]
        public void AnEntryUsesItsOwnKeyElseItsGatewayOwnersKey()
        {
            var service = new PrivateKeyService();
            var owner = new Connection { PrivateKey = new DataPrivateKey { PrivateKey = "owner" } };
            var entry = new Connection();

            // With destination None and no key on the entry, resolving gives null; ApplyPrivateKey
            // then copies the owner's key onto the entry, and once the entry has its own key
            // resolving returns it.
            Assert.Null(service.ResolvePrivateKey(null, entry, owner, CredentialRepositoryDestination.None));
            service.ApplyPrivateKey(null, entry, owner);
            Assert.Equal("owner", entry.PrivateKey.PrivateKey);
            entry.PrivateKey = new DataPrivateKey { PrivateKey = "own" };
            Assert.Equal("own", service.ResolvePrivateKey(null, entry, owner).PrivateKey);
        }

        [Fact]
        public void ThePassphraseProviderOpensOnlyWithTheSharedPassPhrase()
        {
            var service = new SecurityProviderService();
            // The provider is created by the lowercase name "passphrase", while the listed
            // providers are named Default and Passphrase; an unknown name gives null.
            var provider = (SecurityProviderManager.PassphraseSecurityProvider)service.CreateSecurityProvider("passphrase");
            provider.Passphrase = "shared";
            var hidden = provider.Encrypt("secret");

            Assert.Equal("secret", provider.Decrypt(hidden));
            provider.Passphrase = "other";
            // Changing the passphrase makes decrypting the same text throw the crypto exception.
            Assert.Throws<Daldevel.Cryptography.DaldevelCryptoException>(() => provider.Decrypt(hidden));
            Assert.Equal(new[] { "Default", "Passphrase" }, service.Providers.Select(p => p.Name));
            Assert.Null(service.CreateSecurityProvider("Vault"));
        }
    }
}
