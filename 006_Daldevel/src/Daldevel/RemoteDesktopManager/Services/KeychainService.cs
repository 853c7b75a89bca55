/*
 * Wraps keychain access by forwarding each call to KeychainManager, named by its full namespace
 * since no using directive imports it. Items are addressed by a service name and account name
 * pair; raw byte arrays and encrypted objects are saved and loaded through separate method pairs,
 * and SelectCertificate handles certificate picking.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public class KeychainService : IKeychainService
    {
        public string ServiceName => "KeychainService";

        public byte[] LoadByteArrayFromKeychain(string serviceName, string accountName)
        {
            return RemoteDesktopManager.Managers.KeychainManager.LoadByteArrayFromKeychain(serviceName, accountName);
        }

        /// <summary>
        /// T is handed to the manager's generic method; machineName is optional and null when
        /// omitted, whereas the matching save takes a salt instead.
        /// </summary>
        public T LoadObjectFromEncryptedKeychainPassword<T>(string serviceName, string accountName, string machineName = null)
        {
            return RemoteDesktopManager.Managers.KeychainManager.LoadObjectFromEncryptedKeychainPassword<T>(serviceName, accountName, machineName);
        }

        public string SelectCertificate(string title, bool includeAllSources = false)
        {
            return RemoteDesktopManager.Managers.KeychainManager.SelectCertificate(title, includeAllSources);
        }

        public bool SaveByteArrayToKeychain(string serviceName, string accountName, byte[] bytes)
        {
            return RemoteDesktopManager.Managers.KeychainManager.SaveByteArrayToKeychain(serviceName, accountName, bytes);
        }

        /// <summary>
        /// Returns the manager's bool result unchanged; value is taken as object and the salt is
        /// forwarded with it.
        /// </summary>
        public bool SaveObjectToEncryptedKeychainPassword(string serviceName, string accountName, object value, string salt)
        {
            return RemoteDesktopManager.Managers.KeychainManager.SaveObjectToEncryptedKeychainPassword(serviceName, accountName, value, salt);
        }
    }
}
