using System.Security.Cryptography;
using System.Text;

namespace Daldevel.Cryptography
{
    /// <summary>
    /// Keys and password encryption: AES-256 (CBC, PKCS7) under a key derived from the password with PBKDF2-SHA256;
    /// the salt and the IV lead the cipher text.
    /// </summary>
    public static class Managed
    {
        private const int SALT_SIZE = 16;

        private const int HASH_SIZE = 32;

        /// <summary>
        /// A PBKDF2-SHA256 hash of the password: the iteration count (4 bytes), the salt and the hash.
        /// </summary>
        public static byte[] HashPassword(byte[] password, int iterations)
        {
            var salt = GenerateKey(SALT_SIZE);
            var hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, HASH_SIZE);
            return BitConverter.GetBytes(iterations).Concat(salt).Concat(hash).ToArray();
        }

        /// <summary>
        /// The password is the one that HashPassword hashed; no hash verifies nothing.
        /// </summary>
        public static bool VerifyPassword(byte[] password, byte[] hashedPassword)
        {
            if (hashedPassword == null || hashedPassword.Length != 4 + SALT_SIZE + HASH_SIZE)
                return false;

            var iterations = BitConverter.ToInt32(hashedPassword, 0);
            var hash = Rfc2898DeriveBytes.Pbkdf2(password, hashedPassword.AsSpan(4, SALT_SIZE).ToArray(), iterations, HashAlgorithmName.SHA256, HASH_SIZE);
            return CryptographicOperations.FixedTimeEquals(hash, hashedPassword.AsSpan(4 + SALT_SIZE));
        }

        public static string EncryptWithKeyAsBase64String(string value, byte[] key)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(value), key));
        }

        /// <exception cref="DaldevelCryptoException">The value is not one, or the key is not its own.</exception>
        public static string DecryptWithKeyAsUtf8String(string value, byte[] key)
        {
            try
            {
                return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(value), key));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                throw new DaldevelCryptoException("Unable to decrypt the value.", ex);
            }
        }

        public static byte[] GenerateKey(int size)
        {
            return RandomNumberGenerator.GetBytes(size);
        }

        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                return aes.IV.Concat(aes.EncryptCbc(data, aes.IV)).ToArray();
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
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

            salt ??= GenerateKey(SALT_SIZE);
            var key = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, 32);
            return Convert.ToBase64String(salt.Concat(Encrypt(Encoding.UTF8.GetBytes(value), key)).ToArray());
        }

        /// <summary>
        /// Reads back what EncryptWithPasswordAsBase64String made (the salt that it holds is used).
        /// </summary>
        /// <exception cref="DaldevelCryptoException">The value is not one, or the password is not its own.</exception>
        public static string DecryptWithPasswordAsUtf8String(string value, string password, int iterations, byte[] salt)
        {
            try
            {
                var data = Convert.FromBase64String(value);
                var key = Rfc2898DeriveBytes.Pbkdf2(password, data.AsSpan(0, SALT_SIZE), iterations, HashAlgorithmName.SHA256, 32);
                return Encoding.UTF8.GetString(Decrypt(data.AsSpan(SALT_SIZE).ToArray(), key));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentException)
            {
                throw new DaldevelCryptoException("Unable to decrypt the value.", ex);
            }
        }
    }
}
