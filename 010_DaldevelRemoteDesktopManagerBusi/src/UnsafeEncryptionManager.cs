using System;
using System.Security.Cryptography;
using System.Text;
using Daldevel.Cryptography;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Hides a value under a key that the code names ("unsafe": the key is in the program): AES-256 under the SHA-256
    /// of the key, as Base64.
    /// </summary>
    public static class UnsafeEncryptionManager
    {
        public static string Obfuscate(string value, string key)
        {
            return Convert.ToBase64String(Managed.Encrypt(Encoding.UTF8.GetBytes(value), SHA256.HashData(Encoding.UTF8.GetBytes(key))));
        }

        public static string Deobfuscate(string value, string key)
        {
            return Encoding.UTF8.GetString(Managed.Decrypt(Convert.FromBase64String(value), SHA256.HashData(Encoding.UTF8.GetBytes(key))));
        }
    }

    /// <summary>
    /// The master key that the application password opens; null while no application password is entered.
    /// </summary>
    public static class UnsafeAdvancedEncryptionManager
    {
        public static byte[] Masterkey { get; set; }
    }
}
