using System.Security.Cryptography;
using System.Text;

namespace Daldevel.Cryptography
{
    /// <summary>
    /// Keys and password encryption: AES-256 (CBC, PKCS7) under a key derived from the password with PBKDF2-SHA256;
    /// the salt and the IV lead the cipher text. Asymmetric: ECIES over P-256 (the sender's one-time public key, then
    /// AES-256-GCM under the SHA-256 of the shared secret).
    /// </summary>
    public static class Managed
    {
        /// <summary>
        /// These sizes are part of the stored layouts. Decryption slices by them, so changing one
        /// makes existing values unreadable.
        /// </summary>
        private const int SALT_SIZE = 16;
        private const int NONCE_SIZE = 12;
        private const int TAG_SIZE = 16;

        public static byte[] GenerateKey(int size = 32)
        {
            return RandomNumberGenerator.GetBytes(size);
        }

        /// <summary>
        /// Layout: IV (one 16-byte block) then the CBC cipher text. The key length picks the AES
        /// size, and the keys here are 32 bytes, so AES-256.
        /// </summary>
        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // Aes.Create gives a random IV on each call, which is why the IV is stored with
                // the output. With PKCS7 padding, 5 bytes of data become 16 + 16 = 32 bytes.
                return aes.IV.Concat(aes.EncryptCbc(data, aes.IV)).ToArray();
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // BlockSize is in bits: 128 / 8 = 16 bytes of IV. Data shorter than that throws an
                // ArgumentException, which the callers wrap.
                var iv = data.AsSpan(0, aes.BlockSize / 8);
                return aes.DecryptCbc(data.AsSpan(iv.Length), iv);
            }
        }

        /// <summary>
        /// The value encrypted under the password, as Base64; null stays null.
        /// </summary>
        public static string EncryptWithPasswordAsBase64String(string value, string password, int iterations, byte[] salt)
        {
            if (value == null)
                return null;

            // A null salt gets a fresh random one. Either way the salt leads the output, and
            // decryption reads it from there.
            salt ??= GenerateKey(SALT_SIZE);
            // A 32-byte key means AES-256. The output is salt 16 | IV 16 | cipher, so "abc" gives
            // 48 bytes, or 64 Base64 characters.
            var key = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, 32);
            return Convert.ToBase64String(salt.Concat(Encrypt(Encoding.UTF8.GetBytes(value), key)).ToArray());
        }

        /// <summary>
        /// Reads back what EncryptWithPasswordAsBase64String made (the salt that it holds is used).
        /// </summary>
        /// <exception cref="DaldevelCryptoException">The value is not one, or the password is not its own.</exception>
        public static string DecryptWithPasswordAsUtf8String(string value, string password, int iterations, byte[] salt)
        {
            if (value == null)
                return null;

            try
            {
                var data = Convert.FromBase64String(value);
                // The first SALT_SIZE bytes are the salt. The rest goes to Decrypt, which reads
                // its own IV off the front.
                var key = Rfc2898DeriveBytes.Pbkdf2(password, data.AsSpan(0, SALT_SIZE), iterations, HashAlgorithmName.SHA256, 32);
                return Encoding.UTF8.GetString(Decrypt(data.AsSpan(SALT_SIZE).ToArray(), key));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                // Only format, cryptographic and argument errors become DaldevelCryptoException.
                // Any other exception passes through unchanged.
                throw new DaldevelCryptoException("Unable to decrypt the value.", ex);
            }
        }
    
        /// <summary>
        /// The value encrypted under the key, as Base64; null stays null.
        /// </summary>
        public static string EncryptWithKeyAsBase64String(string value, byte[] key)
        {
            return value == null ? null : Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(value), key));
        }

        /// <exception cref="DaldevelCryptoException">The value is not one, or the key is not its own.</exception>
        public static string DecryptWithKeyAsUtf8String(string value, byte[] key)
        {
            try
            {
                // A null value returns null before the key is used.
                return value == null ? null : Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(value), key));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                throw new DaldevelCryptoException("Unable to decrypt the value.", ex);
            }
        }

        /// <summary>
        /// A new P-256 key pair: the private key as PKCS#8, the public key as SubjectPublicKeyInfo.
        /// </summary>
        public static KeyPair GenerateKeyPair()
        {
            using (var ecdh = ECDiffieHellman.Create(ECCurve.NamedCurves.nistP256))
            {
                return new KeyPair { PrivateKey = ecdh.ExportPkcs8PrivateKey(), PublicKey = ecdh.ExportSubjectPublicKeyInfo() };
            }
        }

        public static byte[] EncryptAsymmetric(byte[] data, byte[] publicKey, byte[] associatedData)
        {
            // Importing replaces the default key, curve included. A public key on a curve other
            // than P-256 makes the key derivation below fail.
            using (var recipient = ECDiffieHellman.Create())
            using (var sender = ECDiffieHellman.Create(ECCurve.NamedCurves.nistP256))
            {
                recipient.ImportSubjectPublicKeyInfo(publicKey, out _);
                // The sender key is new on every call. Its public half leads the output so the
                // recipient can derive the same secret.
                var senderKey = sender.ExportSubjectPublicKeyInfo();
                var nonce = GenerateKey(NONCE_SIZE);
                var tag = new byte[TAG_SIZE];
                // GCM does not pad, so the cipher text is exactly as long as the data.
                var cipher = new byte[data.Length];
                // The AES key is the SHA-256 of the ECDH shared secret: 32 bytes, so AES-256-GCM.
                using (var gcm = new AesGcm(sender.DeriveKeyFromHash(recipient.PublicKey, HashAlgorithmName.SHA256), TAG_SIZE))
                {
                    gcm.Encrypt(nonce, data, cipher, tag, associatedData);
                }
                // Layout: sender key (91 bytes as P-256 SubjectPublicKeyInfo) | nonce 12 | tag 16
                // | cipher. So 10 bytes of data give 129.
                return senderKey.Concat(nonce).Concat(tag).Concat(cipher).ToArray();
            }
        }

        /// <exception cref="DaldevelCryptoException">The data is not for this private key, or is damaged.</exception>
        public static byte[] DecryptAsymmetric(byte[] data, byte[] privateKey, byte[] associatedData)
        {
            try
            {
                using (var recipient = ECDiffieHellman.Create())
                using (var sender = ECDiffieHellman.Create())
                {
                    recipient.ImportPkcs8PrivateKey(privateKey, out _);
                    // The import reads one DER structure off the front and reports its length. The
                    // sender key's size is therefore not fixed by the format.
                    sender.ImportSubjectPublicKeyInfo(data, out var senderKeySize);
                    var body = data.AsSpan(senderKeySize);
                    // A body shorter than 28 bytes (nonce + tag) makes Slice throw an
                    // ArgumentException, which is wrapped below.
                    var cipher = body.Slice(NONCE_SIZE + TAG_SIZE);
                    var plain = new byte[cipher.Length];
                    using (var gcm = new AesGcm(recipient.DeriveKeyFromHash(sender.PublicKey, HashAlgorithmName.SHA256), TAG_SIZE))
                    {
                        // The tag covers the cipher text and the associated data. Both must match
                        // what was encrypted, or Decrypt throws a CryptographicException.
                        gcm.Decrypt(body.Slice(0, NONCE_SIZE), cipher, body.Slice(NONCE_SIZE, TAG_SIZE), plain, associatedData);
                    }
                    return plain;
                }
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                throw new DaldevelCryptoException("Unable to decrypt the data.", ex);
            }
        }

        private const int HASH_SIZE = 32;

        /// <summary>
        /// A PBKDF2-SHA256 hash of the password: the iteration count (4 bytes), the salt and the hash.
        /// </summary>
        public static byte[] HashPassword(byte[] password, int iterations)
        {
            var salt = GenerateKey(SALT_SIZE);
            var hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, HASH_SIZE);
            // Layout: iterations as 4 bytes in the machine's byte order (BitConverter), salt 16,
            // hash 32: 52 bytes in all.
            return BitConverter.GetBytes(iterations).Concat(salt).Concat(hash).ToArray();
        }

        /// <summary>
        /// The password is the one that HashPassword hashed; no hash verifies nothing.
        /// </summary>
        public static bool VerifyPassword(byte[] password, byte[] hashedPassword)
        {
            // Only the 52-byte layout from HashPassword can verify. Any other length is refused
            // without hashing.
            if (hashedPassword == null || hashedPassword.Length != 4 + SALT_SIZE + HASH_SIZE)
                return false;

            // The count is read from the stored hash, so hashes made with different counts all
            // still verify.
            var iterations = BitConverter.ToInt32(hashedPassword, 0);
            var hash = Rfc2898DeriveBytes.Pbkdf2(password, hashedPassword.AsSpan(4, SALT_SIZE).ToArray(), iterations, HashAlgorithmName.SHA256, HASH_SIZE);
            // FixedTimeEquals takes the same time wherever the bytes differ.
            return CryptographicOperations.FixedTimeEquals(hash, hashedPassword.AsSpan(4 + SALT_SIZE));
        }
    }
}
