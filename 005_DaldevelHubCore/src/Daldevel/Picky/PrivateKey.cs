/*
 * Wraps an RSA key. GenerateRsa makes a new key pair of the given size, ToPublicKey exports the
 * public half as SubjectPublicKeyInfo PEM text, and Pem hands that text back as a string or as
 * UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;

namespace Daldevel.Picky
{
    /// <summary>
    /// An RSA private key (the key that signs gateway tokens).
    /// </summary>
    public class PrivateKey
    {
        private PrivateKey(RSA rsa)
        {
            Rsa = rsa;
        }

        internal RSA Rsa { get; }

        /// <summary>
        /// bits is the modulus size, for example 2048; RSA.Create throws for a size the platform
        /// does not support.
        /// </summary>
        public static PrivateKey GenerateRsa(int bits)
        {
            return new PrivateKey(RSA.Create(bits));
        }

        public PublicKey ToPublicKey()
        {
            return new PublicKey(Rsa.ExportSubjectPublicKeyInfoPem());
        }
    }

    public class PublicKey
    {
        private readonly string pem;

        internal PublicKey(string pem)
        {
            this.pem = pem;
        }

        public Pem ToPem()
        {
            return new Pem(pem);
        }
    }

    /// <summary>
    /// A PEM document ("-----BEGIN ...-----").
    /// </summary>
    public class Pem
    {
        private readonly string text;

        internal Pem(string text)
        {
            this.text = text;
        }

        public byte[] ToData()
        {
            return Encoding.UTF8.GetBytes(text);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
