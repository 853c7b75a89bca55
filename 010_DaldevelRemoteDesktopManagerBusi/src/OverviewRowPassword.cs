using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Daldevel.RemoteDesktopManager.Functions;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A row whose value is concealed (a password, a hidden field) with its buttons. The app's own overview (its
    /// context) does not hold the value: the app reveals or copies it. An exported page holds it, encrypted under the
    /// page's password when it has one (the page's script asks for the password and decrypts it).
    /// </summary>
    public class OverviewRowPassword : OverviewRow
    {
        public const string ConcealedText = "••••••••";

        public OverviewRowPassword(string value, string password, bool includeValue, ActionButton[] buttons)
        {
            this.IsEncrypted = includeValue && !string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(value);
            this.Value = string.IsNullOrEmpty(value) ? value : !includeValue ? ConcealedText : this.IsEncrypted ? Encrypt(value, password) : value;
            this.Buttons = buttons?.Where(button => button != null).ToArray() ?? Array.Empty<ActionButton>();
        }

        public bool IsEncrypted { get; }

        public ActionButton[] Buttons { get; }

        /// <summary>
        /// AES-GCM under a key derived from the password (PBKDF2, SHA-256, 100000 rounds), as the page's script reads
        /// it: Base64 of the salt (16 bytes), the nonce (12 bytes), the cipher text and its tag.
        /// </summary>
        public static string Encrypt(string value, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            byte[] nonce = RandomNumberGenerator.GetBytes(12);
            byte[] plain = Encoding.UTF8.GetBytes(value);
            byte[] output = new byte[salt.Length + nonce.Length + plain.Length + 16];
            byte[] key = Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000, HashAlgorithmName.SHA256, 32);

            using (var aes = new AesGcm(key, 16))
            {
                aes.Encrypt(nonce, plain, output.AsSpan(28, plain.Length), output.AsSpan(28 + plain.Length));
            }

            salt.CopyTo(output, 0);
            nonce.CopyTo(output, 16);
            return Convert.ToBase64String(output);
        }
    }
}
