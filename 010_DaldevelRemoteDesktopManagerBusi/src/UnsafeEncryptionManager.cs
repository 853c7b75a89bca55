using System;
using System.Security.Cryptography;
using System.Text;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// Hides a value under a key that the code names ("unsafe": the key is in the program): AES-256 under the SHA-256
    /// of the key, as Base64.
    /// </summary>
    public static class UnsafeEncryptionManager
    {
        public static string Obfuscate(string value, string key)
        {
            return Convert.ToBase64String(Managed.Encrypt(Encoding.UTF8.GetBytes(value), Sha256(key)));
        }

        public static string Deobfuscate(string value, string key)
        {
            return Encoding.UTF8.GetString(Deobfuscate(Convert.FromBase64String(value), key));
        }

        /// <summary>
        /// Leads the salt of a value that is encrypted with it; the salt is itself encrypted under the machine's name.
        /// </summary>
        public const string Separator = "|";

        private const int SaltIterations = 1000;

        public static byte[] Deobfuscate(byte[] value, string key)
        {
            return Managed.Decrypt(value, Sha256(key));
        }

        public static Stream Obfuscate(Stream value, string key)
        {
            var plain = new MemoryStream();
            value.CopyTo(plain);
            return new MemoryStream(Managed.Encrypt(plain.ToArray(), Sha256(key)));
        }

        /// <summary>
        /// The MD5 of the value, as lower-case hexadecimal.
        /// </summary>
        public static string CalculateMD5(byte[] value)
        {
            return Convert.ToHexStringLower(MD5.HashData(value));
        }

        public static string CalculateMD5(string value)
        {
            return CalculateMD5(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// The SHA-256 of the value, as lower-case hexadecimal.
        /// </summary>
        public static string CreateHash(string value)
        {
            return Convert.ToHexStringLower(Sha256(value));
        }

        public static byte[] GenerateKey()
        {
            return Managed.GenerateKey(32);
        }

        /// <summary>
        /// The pass phrase that the program holds for what it keeps on this computer.
        /// </summary>
        public static string GetKey()
        {
            return "{0E6B4D5C-3F2A-4C61-9B7E-8D21A5F4C930}";
        }

        /// <summary>
        /// A salt that ties a value to this computer: the given salt followed by the machine's name.
        /// </summary>
        public static string CreateMachineSalt(string salt)
        {
            return salt + Environment.MachineName;
        }

        /// <summary>
        /// AES-256 under the key that PBKDF2 derives from the pass phrase and the salt.
        /// </summary>
        public static byte[] EncryptWithSalt(byte[] value, string passPhrase, string saltValue)
        {
            return Managed.Encrypt(value, SaltKey(passPhrase, saltValue));
        }

        public static byte[] DecryptWithSalt(byte[] value, string passPhrase, string saltValue)
        {
            return Managed.Decrypt(value, SaltKey(passPhrase, saltValue));
        }

        public static string EncryptWithSalt(string value, string passPhrase, string saltValue)
        {
            return Convert.ToBase64String(EncryptWithSalt(Encoding.UTF8.GetBytes(value), passPhrase, saltValue));
        }

        public static string DecryptWithSalt(string value, string passPhrase, string saltValue)
        {
            return Encoding.UTF8.GetString(DecryptWithSalt(Convert.FromBase64String(value), passPhrase, saltValue));
        }

        public static void ExecuteAfterDeserialization(ISerializationEvents value)
        {
            value?.AfterDeserialization();
        }

        /// <summary>
        /// Reads an object from a file written as salt, separator and XML, each encrypted as the keychain's values are;
        /// a missing file gives a new instance when asked for, else the default.
        /// </summary>
        public static T LoadObjectFromEncryptedFile<T>(string fileName, bool createAnInstanceIfNotExists, string machineName = null)
        {
            if (!File.Exists(fileName))
                return createAnInstanceIfNotExists ? Activator.CreateInstance<T>() : default;

            var value = File.ReadAllText(fileName);
            int separatorIndex = value.IndexOf(Separator, StringComparison.Ordinal);
            var salt = separatorIndex > -1 ? DecryptWithSalt(value.Substring(0, separatorIndex), GetKey(), machineName ?? Environment.MachineName) : string.Empty;
            var obj = (T)SerializationManager.LoadObjectFromBytes(Encoding.UTF8.GetBytes(DecryptWithSalt(value.Substring(separatorIndex + 1), GetKey(), salt)), typeof(T));
            ExecuteAfterDeserialization(obj as ISerializationEvents);
            return obj;
        }

        private static byte[] SaltKey(string passPhrase, string saltValue)
        {
            return Rfc2898DeriveBytes.Pbkdf2(passPhrase, Sha256(saltValue ?? string.Empty), SaltIterations, HashAlgorithmName.SHA256, 32);
        }

        /// <summary>
        /// The SHA-256 of a text's UTF-8 bytes: the AES-256 key of a key that the code names, the PBKDF2 salt of a salt.
        /// </summary>
        private static byte[] Sha256(string value)
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes(value));
        }
    }

    /// <summary>
    /// The master key that the application password opens; null while no application password is entered.
    /// The options' encryption information holds what opens it: the iteration count (4 bytes), a format byte, the salt
    /// (16 bytes) and the SHA-256 of the master key, which PBKDF2-SHA256 derives from the password and the salt.
    /// </summary>
    public static class UnsafeAdvancedEncryptionManager
    {
        private const byte Format = 1;
        private const int HeaderSize = 5;
        private const int SaltSize = 16;

        public static byte[] Masterkey { get; set; }

        /// <summary>
        /// Makes a new salt and the master key of the password, and keeps what verifies it in the options.
        /// </summary>
        public static void GenerateEncryptionInfo(string password, int nIterations = 1000)
        {
            var salt = Managed.GenerateKey(SaltSize);
            Masterkey = DeriveKey(password, salt, nIterations);
            OptionManager.Options.EncryptionInfo = Convert.ToBase64String(BitConverter.GetBytes(nIterations).Append(Format).Concat(salt).Concat(SHA256.HashData(Masterkey)).ToArray());
        }

        /// <summary>
        /// The password opens the master key of the options' encryption information; the key is then kept.
        /// </summary>
        public static bool VerifyApplicationPassword(string password)
        {
            var info = Convert.FromBase64String(OptionManager.Options.EncryptionInfo);
            if (info.Length != HeaderSize + SaltSize + 32)
            {
                return false;
            }

            var key = DeriveKey(password, info.AsSpan(HeaderSize, SaltSize).ToArray(), BitConverter.ToInt32(info, 0));
            if (!CryptographicOperations.FixedTimeEquals(SHA256.HashData(key), info.AsSpan(HeaderSize + SaltSize)))
            {
                return false;
            }

            Masterkey = key;
            return true;
        }

        /// <summary>
        /// Encrypts under the given key, else under the master key.
        /// </summary>
        public static byte[] ApplicationPasswordEncrypt(byte[] data, byte[] key)
        {
            return Managed.Encrypt(data, key ?? Masterkey);
        }

        /// <summary>
        /// Decrypts under the given key, else under the master key; null when the key does not open the data.
        /// </summary>
        public static byte[] ApplicationPasswordDecrypt(byte[] data, byte[] key)
        {
            try
            {
                return Managed.Decrypt(data, key ?? Masterkey);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// The password of a data source that an earlier version encrypted with the application password itself;
        /// null when the password does not open it.
        /// </summary>
        public static string LocalDecryptWithPassword(BaseConnectionDataSource dataSource, string password)
        {
            try
            {
                return Managed.DecryptWithPasswordAsUtf8String(dataSource.Password, password, 10_000, null);
            }
            catch (DaldevelCryptoException)
            {
                return null;
            }
        }

        private static byte[] DeriveKey(string password, byte[] salt, int iterations)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, 32);
        }
    }
}
