using System.Security.Cryptography.X509Certificates;
using ObjCRuntime;
using Security;

namespace Daldevel.Protocols.Mac
{
    /// <summary>
    /// A certificate of the keychain and its private key, as one identity of the keychain holds them.
    /// </summary>
    public class KeychainCertificate
    {
        public SecCertificate Certificate { get; private set; }

        public SecKey PrivateKey { get; private set; }

        public X509Certificate2 X509Certificate2 { get; private set; }

        /// <summary>
        /// The certificate of the identity that the handle stands for; null when the handle is no identity.
        /// </summary>
        public static KeychainCertificate FromIdentity(NativeHandle identityHandle)
        {
            if (Runtime.GetINativeObject<SecIdentity>(identityHandle.Handle, false) is not SecIdentity identity)
            {
                return null;
            }

            return new KeychainCertificate
            {
                Certificate = identity.Certificate,
                PrivateKey = identity.PrivateKey,
                X509Certificate2 = identity.Certificate?.ToX509Certificate2()
            };
        }
    }
}
