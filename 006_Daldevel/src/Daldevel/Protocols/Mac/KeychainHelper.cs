using System;
using Foundation;
using ObjCRuntime;
using Security;

namespace Daldevel.Protocols.Mac
{
    /// <summary>
    /// Reads the identities (a certificate with its private key) that the keychain holds.
    /// </summary>
    public static class KeychainHelper
    {
        public static NSArray AllIdentitites => GetAllIdentitites(false);

        /// <summary>
        /// The identities of the user's keychains; every keychain's when includeAllSources is set (here one keychain
        /// holds them all).
        /// </summary>
        public static NSArray GetAllIdentitites(bool includeAllSources)
        {
            var identities = SecKeyChain.QueryAsReference(new SecRecord(SecKind.Identity), -1, out SecStatusCode status);
            return NSArray.FromNSObjects(status == SecStatusCode.Success ? identities : Array.Empty<NSObject>());
        }

        /// <summary>
        /// The certificate whose thumbprint is given, with its private key; null when no identity holds it.
        /// </summary>
        public static KeychainCertificate GetCertificatePrivateKeyPair(string thumbprint, bool includeAllSources)
        {
            foreach (var identity in GetAllIdentitites(includeAllSources).ToManagedArray<NSObject>())
            {
                var certificate = KeychainCertificate.FromIdentity(identity.Handle);
                if (string.Equals(certificate?.X509Certificate2?.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase))
                {
                    return certificate;
                }
            }

            return null;
        }
    }
}
