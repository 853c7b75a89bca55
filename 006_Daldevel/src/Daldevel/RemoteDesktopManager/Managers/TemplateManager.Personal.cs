/*
 * Builds the privileged-account credential entry for an engine. Unless policy disables it, the
 * file is read, decrypted with the master key and deserialized, and its first entry is kept.
 * Otherwise a new credential entry is made, or null is returned when allowNull is set.
 */
using System.IO;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    // The missing CreateMyPrivilegedAccount, beside TemplateManager.cs.
    public static partial class TemplateManager
    {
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
                    // If decryption fails, the error is only logged and the text is parsed as it
                    // was read.
                    LogManager.LogDebug(ex);
                }

                // The file holds an array of entries, and only its first entry is used; a result
                // that is not an array, or an empty array, counts as none.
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

            // Both a loaded and a new entry get this name and have the role override forced off.
            connection.Name = BusinessResources.CredentialSourceMode_MyPrivilegedAccount;
            connection.Security.RoleOverride = SecurityRoleOverride.ForceOff;

            return connection;
        }
    }
}
