using System.IO;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Helpers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    // Moved from TemplateManager.cs: the personal files and their re-keying; beside them the missing CreateMyPrivilegedAccount.
    using Utils = Daldevel.Cryptography.Utils;

    public static partial class TemplateManager
    {
        public static void RekeyMyPersonnalFiles(byte[] oldMasterKey, byte[] newMasterKey)
        {
            string decryptedMyPerso = null;
            string decryptedMyPersoPrivateKey = null;
            string decryptedMyPrivilegedAccount = null;

            string encryptedMyPerso = null;
            string encryptedMyPersoPrivateKey = null;
            string encryptedMyPrivilegedAccount = null;

            if (File.Exists(GetMyPersonalCredentialsFileName()))
            {         
                encryptedMyPerso = File.ReadAllText(GetMyPersonalCredentialsFileName());
            }
            if (File.Exists(GetMyPersonalPrivateKeyFileName()))
            {
                encryptedMyPersoPrivateKey = File.ReadAllText(GetMyPersonalPrivateKeyFileName());
            }
            if (File.Exists(GetMyPrivilegedAccountFileName()))
            {
                encryptedMyPrivilegedAccount = File.ReadAllText(GetMyPrivilegedAccountFileName());
            }

            if (oldMasterKey != null)
            {

                if (!string.IsNullOrEmpty(encryptedMyPerso))
                {
                    decryptedMyPerso = encryptedMyPerso;
                    try
                    {
                        decryptedMyPerso = Managed.DecryptWithKeyAsUtf8String(encryptedMyPerso, oldMasterKey);
                    }
                    catch (DaldevelCryptoException)
                    {
                        try
                        {
                            decryptedMyPerso = ImportExportHelper.Unprotect(encryptedMyPerso, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;
                        }
                        catch (DaldevelCryptoException ex)
                        {
                            LogManager.LogDebug(ex);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(encryptedMyPersoPrivateKey))
                {
                    decryptedMyPersoPrivateKey = encryptedMyPersoPrivateKey;
                    try
                    {
                        decryptedMyPersoPrivateKey = Managed.DecryptWithKeyAsUtf8String(encryptedMyPersoPrivateKey, oldMasterKey);                  
                    }
                    catch (DaldevelCryptoException)
                    {
                        try
                        {
                            decryptedMyPersoPrivateKey = ImportExportHelper.Unprotect(encryptedMyPersoPrivateKey, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;                          
                        }
                        catch (DaldevelCryptoException ex)
                        {
                            LogManager.LogDebug(ex);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(encryptedMyPrivilegedAccount))
                {
                    decryptedMyPrivilegedAccount = encryptedMyPrivilegedAccount;
                    try
                    {
                        decryptedMyPrivilegedAccount = Managed.DecryptWithKeyAsUtf8String(encryptedMyPrivilegedAccount, oldMasterKey);
                    }
                    catch (DaldevelCryptoException)
                    {
                        try
                        {
                            decryptedMyPrivilegedAccount = ImportExportHelper.Unprotect(encryptedMyPrivilegedAccount, Utils.EncodeToBase64String(UnsafeAdvancedEncryptionManager.Masterkey))?.Data;
                        }
                        catch (DaldevelCryptoException ex)
                        {
                            LogManager.LogDebug(ex);
                        }
                    }
                }
            }
            else
            {
                decryptedMyPerso = encryptedMyPerso;
                decryptedMyPersoPrivateKey = encryptedMyPersoPrivateKey;
                decryptedMyPrivilegedAccount = encryptedMyPrivilegedAccount;
            }
            if (newMasterKey != null)
            {
                if (!string.IsNullOrEmpty(decryptedMyPerso))
                {
                    try
                    {
                        decryptedMyPerso = Managed.EncryptWithKeyAsBase64String(decryptedMyPerso, newMasterKey);
                    }
                    catch (DaldevelCryptoException ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }
                if (!string.IsNullOrEmpty(decryptedMyPersoPrivateKey))
                {
                    try
                    {
                        decryptedMyPersoPrivateKey = Managed.EncryptWithKeyAsBase64String(decryptedMyPersoPrivateKey, newMasterKey);
                    }
                    catch (DaldevelCryptoException ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }
                if (!string.IsNullOrEmpty(decryptedMyPrivilegedAccount))
                {
                    try
                    {
                        decryptedMyPrivilegedAccount = Managed.EncryptWithKeyAsBase64String(decryptedMyPrivilegedAccount, newMasterKey);
                    }
                    catch (DaldevelCryptoException ex)
                    {
                        LogManager.LogDebug(ex);
                    }
                }
            }

            if (encryptedMyPerso != null)
            {
                File.WriteAllText(GetMyPersonalCredentialsFileName(), decryptedMyPerso);
            }
            if (encryptedMyPersoPrivateKey != null)
            {
                File.WriteAllText(GetMyPersonalPrivateKeyFileName(), decryptedMyPersoPrivateKey);
            }

            if (encryptedMyPrivilegedAccount != null)
            {
                File.WriteAllText(GetMyPrivilegedAccountFileName(), decryptedMyPrivilegedAccount);
            }
        }

        private static string GetMyPersonalCredentialsFileName()
        {
            return Path.Combine(FileManager.LocalApplicationDirectory, "Credentials.rdt");
        }

        private static string GetMyPrivilegedAccountFileName()
        {
            return Path.Combine(FileManager.LocalApplicationDirectory, "PrivilegedAccount.rdt");
        }

        private static string GetMyPersonalPrivateKeyFileName()
        {
            return Path.Combine(FileManager.LocalApplicationDirectory, "PrivateKey.rdt");
        }
    

        /// <summary>
        /// The credential entry of my privileged account, kept (encrypted) in its file on this computer. Without one, an
        /// empty credential entry (none when allowNull).
        /// </summary>
        public static Connection CreateMyPrivilegedAccount(ConnectionEngine engine, bool allowNull = false, bool clone = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            Connection connection = null;
            if (!PolicyManager.Policy.DisableMyPrivilegedAccount && File.Exists(GetMyPrivilegedAccountFileName()))
            {
                string text = File.ReadAllText(GetMyPrivilegedAccountFileName());
                try
                {
                    text = Managed.DecryptWithKeyAsUtf8String(text, UnsafeAdvancedEncryptionManager.Masterkey);
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                }

                connection = (SerializationManager.LoadObjectFromString(text, typeof(Connection[])) as Connection[])?.FirstOrDefault();
            }

            if (connection == null)
            {
                if (allowNull)
                {
                    return null;
                }

                connection = ConnectionManager.CreateConnectionInstance(engine, ConnectionType.CredentialExternalResolver, false, true);
            }

            connection.Name = BusinessResources.CredentialSourceMode_MyPrivilegedAccount;
            connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;

            return connection;
        }
}
}
