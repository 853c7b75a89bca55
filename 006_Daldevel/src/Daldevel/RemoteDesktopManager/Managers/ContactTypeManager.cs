/*
 * Keeps one process-wide list of contact type descriptors, filled once by the static constructor,
 * and answers questions about contact connections against it. Lookups match the contact type plus
 * a sub type compared case-insensitively, with null and empty treated alike, and return the first
 * match in load order. Name formatting resolves contacts through a ConnectionEngine, and the
 * engine reference is passed to EngineCurrencyManager.AssertNotNull first. Support checks combine
 * a descriptor lookup with SupportManager.
 */
using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ContactTypeManager
    {
        #region Constructors

        /// <summary>
        /// The list must exist before Load runs, because Load only adds to it.
        /// </summary>
        static ContactTypeManager()
        {
            descriptors = new List<ContactTypeDescriptor>();
            Load();
        }

        #endregion

        #region Methods

        public static void EditContactCredentials(ConnectionEngine engine, Connection connection, CredentialInfo credentialInfo, bool isViewMode)
        {
            UIService.EditContactCredentials(engine, connection, credentialInfo, isViewMode);
        }

        /// <summary>
        /// A null connection gets Default whatever the option says. Otherwise the user's default
        /// contact action is mapped, with OpenContact opening a new window.
        /// </summary>
        public static OpenConnectionMode GetDefaultAction(Connection connection)
        {
            if (connection == null) return OpenConnectionMode.Default;

            switch (OptionManager.Options.DefaultContactAction)
            {
                case DefaultEntryAction.Default:
                    return OpenConnectionMode.Default;
                case DefaultEntryAction.OpenEmail:
                    return OpenConnectionMode.OpenEmail;
                case DefaultEntryAction.OpenContact:
                    return OpenConnectionMode.OpenNewWindow;
                case DefaultEntryAction.OpenPassword:
                    return OpenConnectionMode.ShowPassword;
                // Option values not listed above fall back to Default.
                default:
                    return OpenConnectionMode.Default;
            }
        }

        /// <summary>
        /// A set SourceContactId takes priority: the name comes from the referenced connection, and
        /// a null result there gives an empty string rather than DisplayName.
        /// </summary>
        public static string GetSoftwareContactName(ConnectionEngine engine, SoftwareContactItem contactItem)
        {
            if (contactItem == null)
                return string.Empty;

            EngineCurrencyManager.AssertNotNull(ref engine);

            if (!string.IsNullOrEmpty(contactItem.SourceContactId))
            {
                return FormatContactName(engine, contactItem.SourceContactId);
            }

            return contactItem.DisplayName;
        }

        /// <summary>
        /// Linear scan over the descriptors. Both sub types go through NullToEmpty and ToUpper, so
        /// "web", "WEB" and "Web" all match, and a null sub type matches an empty one. If two
        /// descriptors match, the one added earlier in Load wins.
        /// </summary>
        public static ContactTypeDescriptor Find(ContactConnectionType connectionType, string connectionSubType)
        {
            foreach (ContactTypeDescriptor descriptor in descriptors)
            {
                if (descriptor.ConnectionType == connectionType && StringUtils.NullToEmpty(descriptor.SubType).ToUpper() == StringUtils.NullToEmpty(connectionSubType).ToUpper())
                    return descriptor;
            }

            return null;
        }

        public static ContactTypeDescriptor Find(Connection connection)
        {
            // Only connections of type Contact qualify. Type and sub type are read from
            // MetaInformation and matched by the same rule as the other overload.
            if (connection == null || connection.ConnectionType != ConnectionType.Contact) return null;

            foreach (ContactTypeDescriptor descriptor in descriptors)
            {
                if (descriptor.ConnectionType == connection.MetaInformation.ContactType && StringUtils.NullToEmpty(descriptor.SubType).ToUpper() == StringUtils.NullToEmpty(connection.MetaInformation.ConnectionSubType).ToUpper())
                    return descriptor;
            }

            return null;
        }

        /// <summary>
        /// Looks the ID up with FindConnection and delegates, so a null lookup result becomes an
        /// empty string.
        /// </summary>
        public static string FormatContactName(ConnectionEngine engine, string contactID)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var contactConnection = engine.FindConnection(contactID);
            return FormatContactName(engine, contactConnection);
        }

        public static string FormatContactName(ConnectionEngine engine, Connection contactConnection)
        {
            if (contactConnection == null)
                return string.Empty;

            EngineCurrencyManager.AssertNotNull(ref engine);

            return contactConnection.GetNameExpanded(engine);
        }

        public static string GetHostPassword(Connection connection)
        {
            if (connection == null) return null;
            // Returns the stored password unchanged, and null for a null connection.
            return connection.MetaInformation.ContactPassword;
        }

        /// <summary>
        /// Default always gives "ContactDefault" and ignores the sub type. Any other type gives its
        /// enum name, with the sub type appended when present. For example, type name T with sub
        /// type S gives "TS", and with an empty sub type it gives just "T".
        /// </summary>
        public static string GetTypeID(ContactConnectionType connectionType, string connectionSubType)
        {
            if (connectionType == ContactConnectionType.Default)
                return "Contact" + connectionType.ToString();

            if (string.IsNullOrEmpty(connectionSubType))
                return connectionType.ToString();

            return connectionType.ToString() + connectionSubType;
        }

        public static bool IsSupported(ConnectionMetaInformation connection)
        {
            var descriptor = Find(connection.ContactType, connection.ConnectionSubType);
            // False when no descriptor matches, so unknown sub types count as unsupported.
            return descriptor != null && SupportManager.IsSupported(descriptor);
        }

        public static bool IsSupported(ContactConnectionType type, string subType)
        {
            var descriptor = Find(type, subType);
            return descriptor != null && SupportManager.IsSupported(descriptor);
        }

        /// <summary>
        /// Registers nine descriptors. Their order decides which one Find returns when several
        /// match.
        /// </summary>
        private static void Load()
        {
            descriptors.Add(new ContactTypeDefaultDescriptor());
            descriptors.Add(new ContactTypeEmployeeDescriptor());
            descriptors.Add(new ContactTypeCompanyDescriptor());
            descriptors.Add(new ContactTypeCustomerDescriptor());
            descriptors.Add(new ContactTypeTeamDescriptor());
            descriptors.Add(new ContactTypeSupplierDescriptor());
            descriptors.Add(new ContactTypeFamilyDescriptor());
            descriptors.Add(new ContactTypeSupportDescriptor());
            descriptors.Add(new ContactTypeSiteDescriptor());
        }

        #endregion

        #region Properties

        public static ContactTypeDescriptor[] Descriptors
        {
            // Hands out a new array on each get, so callers cannot change the internal list.
            get { return descriptors.ToArray(); }
        }

        #endregion


        #region Data members

        private static readonly List<ContactTypeDescriptor> descriptors;

        #endregion
    }
}
