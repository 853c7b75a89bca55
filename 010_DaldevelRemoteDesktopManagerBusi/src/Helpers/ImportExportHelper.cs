using Daldevel.Cryptography;

namespace Daldevel.RemoteDesktopManager.Business.Helpers
{
    /// <summary>
    /// Reads the files that an earlier version protected with a pass phrase (PBKDF2 and AES, as Base64).
    /// </summary>
    public static class ImportExportHelper
    {
        /// <exception cref="DaldevelCryptoException">The pass phrase does not open the value.</exception>
        public static ProtectedContent Unprotect(string value, string passPhrase)
        {
            return new ProtectedContent { Data = Managed.DecryptWithPasswordAsUtf8String(value, passPhrase, 10_000, null) };
        }
    }
}
