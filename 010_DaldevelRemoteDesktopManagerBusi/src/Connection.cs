using System;
using Daldevel.Cryptography;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source (session, credential, document, folder...).
    /// </summary>
    public class Connection
    {
        public bool LocalTemplate { get; set; }

        /// <summary>
        /// When set, decrypting the passwords decrypts the sensitive data too (else it waits for DecryptSensitives).
        /// </summary>
        public static bool ForceResolveSensitives { get; set; }

        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public ConnectionType ConnectionType { get; set; }

        /// <summary>The folder path of the entry ("A\\B"); for a folder, its own path.</summary>
        public string Group { get; set; }

        public string ParentGroupName => Group?.Contains('\\') == true ? Group.Substring(0, Group.LastIndexOf('\\')) : string.Empty;

        public string RepositoryID { get; set; }

        public string HostPassword { get; set; }

        /// <summary>The entry's passwords encrypted under the entry's password key (Base64); null when in clear.</summary>
        public string EncryptedPasswords { get; set; }

        /// <summary>The entry's sensitive data encrypted under the entry's sensitive key (Base64); null when in clear.</summary>
        public string EncryptedSensitives { get; set; }

        public ConnectionMetaInformation MetaInformation { get; set; } = new ConnectionMetaInformation();

        public ConnectionSecurity Security { get; set; } = new ConnectionSecurity();

        public ConnectionHub Hub { get; set; } = new ConnectionHub();

        public ConnectionPAM PAM { get; set; } = new ConnectionPAM();

        public ConnectionPAMProvider PAMProvider { get; set; } = new ConnectionPAMProvider();

        public void EncryptPasswords(byte[] key)
        {
            if (HostPassword == null)
                return;

            EncryptedPasswords = Managed.EncryptWithKeyAsBase64String(HostPassword, key);
            HostPassword = null;
        }

        public void DecryptPasswords(byte[] passwordKey, byte[] sensitiveKey)
        {
            if (IsAnyPasswordEncrypted())
            {
                HostPassword = Managed.DecryptWithKeyAsUtf8String(EncryptedPasswords, passwordKey);
                EncryptedPasswords = null;
            }

            if (ForceResolveSensitives)
                DecryptSensitives(sensitiveKey);
        }

        public void EncryptSensitives(byte[] key)
        {
            if (!MetaInformation.CustomField1Hidden || MetaInformation.CustomField1Value == null)
                return;

            EncryptedSensitives = Managed.EncryptWithKeyAsBase64String(MetaInformation.CustomField1Value, key);
            MetaInformation.CustomField1Value = null;
        }

        public void DecryptSensitives(byte[] key)
        {
            if (!IsAnySensitiveEncrypted())
                return;

            MetaInformation.CustomField1Value = Managed.DecryptWithKeyAsUtf8String(EncryptedSensitives, key);
            EncryptedSensitives = null;
        }

        public bool IsAnyPasswordEncrypted()
        {
            return EncryptedPasswords != null;
        }

        public bool IsAnySensitiveEncrypted()
        {
            return EncryptedSensitives != null;
        }

        /// <summary>
        /// The PAM settings that name the account lifecycle policy of the entry.
        /// </summary>
        public ConnectionPAM GetPamAccountLifecyclePolicy()
        {
            return PAM;
        }
    }
}
