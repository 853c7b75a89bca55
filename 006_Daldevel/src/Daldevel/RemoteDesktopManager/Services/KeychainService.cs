namespace Daldevel.RemoteDesktopManager.Services
{
    public class KeychainService : IKeychainService
    {
        public string ServiceName => "KeychainService";

        public byte[] LoadByteArrayFromKeychain(string serviceName, string accountName)
        {
            return Managers.KeychainManager.LoadByteArrayFromKeychain(serviceName, accountName);
        }

        public T LoadObjectFromEncryptedKeychainPassword<T>(string serviceName, string accountName, string machineName = null)
        {
            return Managers.KeychainManager.LoadObjectFromEncryptedKeychainPassword<T>(serviceName, accountName, machineName);
        }

        public string SelectCertificate(string title, bool includeAllSources = false)
        {
            return Managers.KeychainManager.SelectCertificate(title, includeAllSources);
        }

        public bool SaveByteArrayToKeychain(string serviceName, string accountName, byte[] bytes)
        {
            return Managers.KeychainManager.SaveByteArrayToKeychain(serviceName, accountName, bytes);
        }

        public bool SaveObjectToEncryptedKeychainPassword(string serviceName, string accountName, object value, string salt)
        {
            return Managers.KeychainManager.SaveObjectToEncryptedKeychainPassword(serviceName, accountName, value, salt);
        }
    }
}
