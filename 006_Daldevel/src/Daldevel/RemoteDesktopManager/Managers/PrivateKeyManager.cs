using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The private keys that entries sign in with: which one an entry uses, and the OpenSSH public key of a PEM key
    /// (RSA or ECDSA, encrypted or not).
    /// </summary>
    public static class PrivateKeyManager
    {
        /// <summary>
        /// Gives the entry the key that it resolves to.
        /// </summary>
        public static void ApplyPrivateKey(ConnectionEngine engine, Connection connection, Connection owner, CredentialRepositoryDestination destination = CredentialRepositoryDestination.GatewayCaller | CredentialRepositoryDestination.GatewayDestination)
        {
            connection.PrivateKey = ResolvePrivateKey(engine, connection, owner, destination);
        }

        /// <summary>
        /// The public key line ("ssh-rsa AAAA..."); null, once logged, when the key cannot be read (an encrypted key
        /// without its pass phrase: without a window nobody is asked for it).
        /// </summary>
        public static string GetPublicKeyFromPrivateKey(ConnectionEngine engine, string privateKey, string privateKeyPassPhrase, bool privateKeyPromptForPassPhrase)
        {
            try
            {
                var rsa = RSA.Create();
                if (TryImport(rsa, privateKey, privateKeyPassPhrase))
                {
                    var rsaParameters = rsa.ExportParameters(false);
                    return Format("ssh-rsa", MPInt(rsaParameters.Exponent), MPInt(rsaParameters.Modulus));
                }

                var ecdsa = ECDsa.Create();
                Import(ecdsa, privateKey, privateKeyPassPhrase);
                var parameters = ecdsa.ExportParameters(false);
                var curve = "nistp" + ecdsa.KeySize;
                return Format("ecdsa-sha2-" + curve, Encoding.ASCII.GetBytes(curve), new byte[] { 4 }.Concat(parameters.Q.X).Concat(parameters.Q.Y).ToArray());
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                LogManager.LogError($"{nameof(PrivateKeyManager)}: unable to read the private key ({ex.Message})");
                return null;
            }
        }

        /// <summary>
        /// The entry's own key; without one, the owner's when the credentials go to the owner's gateway.
        /// </summary>
        public static DataPrivateKey ResolvePrivateKey(ConnectionEngine engine, Connection connection, Connection owner, CredentialRepositoryDestination destination = CredentialRepositoryDestination.GatewayCaller | CredentialRepositoryDestination.GatewayDestination)
        {
            if (connection.PrivateKey != null || owner == null)
            {
                return connection.PrivateKey;
            }

            return (destination & (CredentialRepositoryDestination.GatewayCaller | CredentialRepositoryDestination.GatewayDestination)) != 0 ? owner.PrivateKey : null;
        }

        private static string Format(string type, params byte[][] fields)
        {
            var data = new MemoryStream();
            foreach (var field in new[] { Encoding.ASCII.GetBytes(type) }.Concat(fields))
            {
                data.Write(BitConverter.GetBytes(field.Length).Reverse().ToArray());
                data.Write(field);
            }

            return type + " " + Convert.ToBase64String(data.ToArray());
        }

        private static void Import(AsymmetricAlgorithm key, string pem, string passPhrase)
        {
            if (string.IsNullOrEmpty(passPhrase))
                key.ImportFromPem(pem);
            else
                key.ImportFromEncryptedPem(pem, passPhrase);
        }

        /// <summary>
        /// An SSH multiple-precision integer: big-endian, with a leading zero when the high bit is set.
        /// </summary>
        private static byte[] MPInt(byte[] value)
        {
            return (value[0] & 0x80) != 0 ? new byte[] { 0 }.Concat(value).ToArray() : value;
        }

        private static bool TryImport(AsymmetricAlgorithm key, string pem, string passPhrase)
        {
            try
            {
                Import(key, pem, passPhrase);
                return true;
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                return false;
            }
        }
    }
}
