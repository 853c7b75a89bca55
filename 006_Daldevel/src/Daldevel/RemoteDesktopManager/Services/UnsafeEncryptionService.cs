/*
 * Forwards hashing, keyed conversion, salted encryption and decryption, key generation and
 * encrypted-file loading to the static UnsafeEncryptionManager. It adds no state or checks of its
 * own.
 */
using Daldevel.RemoteDesktopManager.Managers;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class UnsafeEncryptionService : IUnsafeEncryptionService
    {
        public string ServiceName => "EncryptionService";

        /// <summary>
        /// Two overloads accept byte or string input. Both return a string.
        /// </summary>
        public string CalculateMD5(byte[] image)
        {
            return UnsafeEncryptionManager.CalculateMD5(image);
        }

        public string CalculateMD5(string value)
        {
            return UnsafeEncryptionManager.CalculateMD5(value);
        }

        public string CreateHash(string value)
        {
            return UnsafeEncryptionManager.CreateHash(value);
        }

        /// <summary>
        /// The byte[] and string overloads each pass the data and passPhrase through unchanged.
        /// </summary>
        public byte[] Deobfuscate(byte[] data, string passPhrase)
        {
            return UnsafeEncryptionManager.Deobfuscate(data, passPhrase);
        }

        public string Deobfuscate(string cipherText, string passPhrase)
        {
            return UnsafeEncryptionManager.Deobfuscate(cipherText, passPhrase);
        }

        /// <summary>
        /// Takes the same passPhrase and saltValue as EncryptWithSalt, and the manager receives
        /// them unchanged. String and byte[] overloads mirror each other.
        /// </summary>
        public string DecryptWithSalt(string cipherText, string passPhrase, string saltValue)
        {
            return UnsafeEncryptionManager.DecryptWithSalt(cipherText,passPhrase,saltValue);
        }

        public byte[] DecryptWithSalt(byte[] cipherText, string passPhrase, string saltValue)
        {
            return UnsafeEncryptionManager.DecryptWithSalt(cipherText, passPhrase, saltValue);
        }

        public string Obfuscate(string plainText, string passPhrase)
        {
            return UnsafeEncryptionManager.Obfuscate(plainText, passPhrase);
        }

        /// <summary>
        /// The Stream overload returns a Stream rather than a string, and the stream is passed
        /// straight to the manager.
        /// </summary>
        public Stream Obfuscate(Stream plainText, string passPhrase)
        {
            return UnsafeEncryptionManager.Obfuscate(plainText, passPhrase);
        }

        public string EncryptWithSalt(string plainText, string passPhrase, string saltValue)
        {
            return UnsafeEncryptionManager.EncryptWithSalt(plainText, passPhrase, saltValue);
        }

        public byte[] EncryptWithSalt(byte[] plainText, string passPhrase, string saltValue)
        {
            return UnsafeEncryptionManager.EncryptWithSalt(plainText, passPhrase, saltValue);
        }

        public byte[] GenerateKey()
        {
            return UnsafeEncryptionManager.GenerateKey();
        }

        /// <summary>
        /// Returns a T from the file. createAnInstanceIfNotExists and machineName, which defaults
        /// to null, are forwarded as given.
        /// </summary>
        public T LoadObjectFromEncryptedFile<T>(string fileName, bool createAnInstanceIfNotExists, string machineName = null)
        {
            return UnsafeEncryptionManager.LoadObjectFromEncryptedFile<T>(fileName, createAnInstanceIfNotExists, machineName);
        }
    }
}
