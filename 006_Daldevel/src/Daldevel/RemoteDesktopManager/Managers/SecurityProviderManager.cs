using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The security providers that a data source can use: none beyond its own encryption ("Default"), or a pass phrase
    /// that the data source's users share ("Passphrase").
    /// </summary>
    public static class SecurityProviderManager
    {
        public static ISecurityProvider[] Providers => new ISecurityProvider[] { new DefaultSecurityProvider(), new PassphraseSecurityProvider() };

        /// <summary>
        /// A new provider of that name; null for a name that no provider has.
        /// </summary>
        public static ISecurityProvider CreateSecurityProvider(string securityProviderName)
        {
            return Providers.FirstOrDefault(p => string.Equals(p.Name, securityProviderName, StringComparison.OrdinalIgnoreCase));
        }

        private class DefaultSecurityProvider : ISecurityProvider
        {
            public string Name => "Default";

            public string Decrypt(string value) => value;

            public string Encrypt(string value) => value;
        }

        /// <summary>
        /// AES under the shared pass phrase (PBKDF2), as Base64.
        /// </summary>
        public class PassphraseSecurityProvider : ISecurityProvider
        {
            public string Name => "Passphrase";

            public string Passphrase { get; set; }

            /// <exception cref="Daldevel.Cryptography.DaldevelCryptoException">The pass phrase does not open the value.</exception>
            public string Decrypt(string value) => Daldevel.Cryptography.Managed.DecryptWithPasswordAsUtf8String(value, Passphrase, 10_000, null);

            public string Encrypt(string value) => Daldevel.Cryptography.Managed.EncryptWithPasswordAsBase64String(value, Passphrase, 10_000, null);
        }
    }
}
