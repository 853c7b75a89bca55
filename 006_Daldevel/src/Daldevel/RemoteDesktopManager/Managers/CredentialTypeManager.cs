/*
 * Keeps a fixed catalogue of six credential kinds and answers questions about entries of the
 * credential type: which descriptor matches a kind and subtype, whether that kind is supported,
 * and which user name, domain and password an entry signs in with. Every lookup goes through the
 * one private list, so a kind added there becomes findable by both Find overloads and by
 * IsSupported at once. PrepareCredentials calls ResolveCredentials, which ends in GetResolver: a
 * CredentialResolver built over the entry's own Credentials object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The catalogue of credential kinds.
    /// </summary>
    public static class CredentialTypeManager
    {
        /// <summary>
        /// Built once when the class is first used and not changed afterwards by this class; its
        /// order matters to Find, which returns the first match.
        /// </summary>
        private static readonly List<CredentialResolverConnectionTypeDescriptor> descriptors = new List<CredentialResolverConnectionTypeDescriptor>
        {
            new CredentialResolverConnectionTypeDescriptor(CredentialResolverConnectionType.Default),
            new CredentialResolverConnectionTypeDescriptor(CredentialResolverConnectionType.PrivateKey),
            new CredentialResolverConnectionTypeDescriptor(CredentialResolverConnectionType.ConnectionString),
            new CredentialResolverConnectionTypeDescriptor(CredentialResolverConnectionType.CurrentConnectionCredential),
            new CredentialResolverConnectionTypeDescriptor(CredentialResolverConnectionType.Script),
            new CredentialResolverConnectionTypeDescriptor(CredentialResolverConnectionType.SSHCertificateManagement),
        };

        /// <summary>
        /// Returns a new array on each read, so callers can sort or change it without touching the
        /// catalogue.
        /// </summary>
        public static CredentialResolverConnectionTypeDescriptor[] Descriptors => descriptors.ToArray();

        public static CredentialResolverConnectionTypeDescriptor Find(ConnectionEngine engine, Connection connection)
        {
            // Entries of any other type carry no credential kind to look up, so they get null
            // rather than a descriptor.
            if (connection == null || connection.ConnectionType != ConnectionType.Credential)
                return null;

            return Find(engine, connection.Credentials.CredentialType, connection.Credentials.ConnectionSubType);
        }

        public static CredentialResolverConnectionTypeDescriptor Find(ConnectionEngine engine, CredentialResolverConnectionType connectionType, string connectionSubType)
        {
            // A null and an empty subtype count as the same, and case is ignored: (PrivateKey,
            // null) matches a PrivateKey descriptor whose SubType is null or empty, and "ABC"
            // matches "abc". No match gives null.
            return descriptors.FirstOrDefault(d => d.ConnectionType == connectionType && string.Equals(d.SubType ?? string.Empty, connectionSubType ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }

        public static string GetTypeID(CredentialResolverConnectionType connectionType, string connectionSubType)
        {
            // Concatenation turns the enum into its name and a null subtype into nothing:
            // (Default, null) gives "CredentialDefault", (Script, "X") gives "CredentialScriptX".
            return "Credential" + connectionType + connectionSubType;
        }

        /// <summary>
        /// The credentials an entry signs in with: those of the credential entry it links to (CredentialConnectionID) when
        /// the engine holds it, else its own; none without an entry.
        /// </summary>
        public static CredentialInfo GetCredentialResolved(ConnectionEngine engine, Connection connection, CredentialResolveParameters parameters, Connection credentialConnection, ConnectionEngine credentialEngine)
        {
            if (connection == null)
                return null;

            EngineCurrencyManager.AssertNotNull(ref engine);
            // The explicit credentialConnection wins; otherwise a non-empty CredentialConnectionID
            // is looked up in the engine, and when that finds nothing, or there is no link or no
            // engine, the entry itself is the source.
            var source = credentialConnection ?? (string.IsNullOrEmpty(connection.CredentialConnectionID) ? null : engine?.FindConnection(connection.CredentialConnectionID)) ?? connection;

            // A fresh CredentialInfo is returned on each call, taken from the Host fields of
            // whichever entry was chosen.
            return new CredentialInfo { UserName = source.HostUserName, Domain = source.HostDomain, Password = source.HostPassword };
        }

        public static DataConnectionString GetConnectionString(Connection connection) => connection.Credentials.ConnectionString;

        public static void SetConnectionString(Connection connection, DataConnectionString connectionString) => connection.Credentials.ConnectionString = connectionString;

        public static DataPrivateKey GetPrivateKey(Connection connection) => connection.Credentials.PrivateKey;

        public static void SetPrivateKey(Connection connection, DataPrivateKey privateKey) => connection.Credentials.PrivateKey = privateKey;

        /// <summary>
        /// The credentials kept in the entry; the fixed choices (personal, none, inherited...) are read by their own resolvers.
        /// </summary>
        public static CredentialResolver GetResolver(ConnectionEngine engine, CredentialsConnection credentials) => new CredentialResolver(engine, credentials);

        /// <summary>
        /// Every mode except Default and NoInheritance counts as resolving.
        /// </summary>
        public static bool IsResolving(CredentialResolveMode mode) => mode != CredentialResolveMode.Default && mode != CredentialResolveMode.NoInheritance;

        public static bool IsSupported(ConnectionEngine engine, CredentialsConnection credentials)
        {
            var descriptor = Find(engine, credentials.CredentialType, credentials.ConnectionSubType);
            // A kind and subtype missing from the catalogue is unsupported without asking
            // SupportManager.
            return descriptor != null && SupportManager.IsSupported(descriptor);
        }

        public static CredentialResolver ResolveCredentials(ConnectionEngine engine, Connection connection, Connection owner, CredentialResolveParameters parameters, bool resolvePassword, OpenConnectionParameter openConnectionParameter = null)
        {
            return GetResolver(engine, connection.Credentials);
        }

        /// <summary>
        /// The kinds that keep a password of their own keep its history.
        /// </summary>
        public static bool SupportPasswordHistory(CredentialResolverConnectionType connectionType)
        {
            // Every other kind, such as PrivateKey or Script, gives false.
            return connectionType == CredentialResolverConnectionType.Default || connectionType == CredentialResolverConnectionType.Undefined;
        }

        /// <summary>
        /// Readies the credentials that the entry will use; the entries here keep them in the entry itself.
        /// </summary>
        public static CredentialResolver PrepareCredentials(ConnectionEngine engine, Connection connection, CredentialResolveParameters parameters, OpenConnectionParameter openConnectionParameter = null)
        {
            // The entry is passed as its own owner, and resolvePassword is always true.
            return ResolveCredentials(engine, connection, connection, parameters, true, openConnectionParameter);
        }
    }
}
