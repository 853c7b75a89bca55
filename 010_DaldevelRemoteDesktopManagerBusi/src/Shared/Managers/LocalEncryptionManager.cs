using Daldevel.Cryptography;

namespace Daldevel.RemoteDesktopManager.Business.Shared.Managers
{
    /// <summary>
    /// Encrypts what stays on this computer (the sensitive options) under the local key of the encryption options.
    /// </summary>
    public static class LocalEncryptionManager
    {
        public static bool IsReady => Key != null;

        public static byte[] Key { get; set; }

        public static byte[] Encrypt(byte[] data)
        {
            return Managed.Encrypt(data, Key);
        }

        public static byte[] Decrypt(byte[] data)
        {
            return Managed.Decrypt(data, Key);
        }
    }
}
