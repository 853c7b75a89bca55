/*
 * Converts an entry's stored text into one of the kind enums. Every family uses the same private
 * Parse, so the rules are identical across them.
 */
using System;
using Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Reads a family's kind from its name (as an entry's sub type keeps it); a name that is no kind gives the first.
    /// </summary>
    public static class ConnectionTypeStringExtensions
    {
        public static ContactConnectionType ToContactConnectionType(this string value) => Parse<ContactConnectionType>(value);

        public static CredentialResolverConnectionType ToCredentialResolverConnectionType(this string value) => Parse<CredentialResolverConnectionType>(value);

        public static DataEntryConnectionType ToDataEntryConnectionType(this string value) => Parse<DataEntryConnectionType>(value);

        public static DocumentConnectionType ToDocumentConnectionType(this string value) => Parse<DocumentConnectionType>(value);

        public static GroupConnectionType ToGroupConnectionType(this string value) => Parse<GroupConnectionType>(value);

        public static SessionToolConnectionType ToSessionToolConnectionType(this string value) => Parse<SessionToolConnectionType>(value);

        public static SyncConnectionType ToSyncConnectionType(this string value) => Parse<SyncConnectionType>(value);

        public static VPNApplication ToVPNApplication(this string value) => Parse<VPNApplication>(value);

        /// <summary>
        /// Case is ignored. Null, empty or unmatched text makes Enum.TryParse fail, which gives
        /// default(T), the zero value. Numeric text such as "7" parses to that value even when no
        /// member has it.
        /// </summary>
        private static T Parse<T>(string value) where T : struct, Enum => Enum.TryParse(value, true, out T result) ? result : default;
    }
}
