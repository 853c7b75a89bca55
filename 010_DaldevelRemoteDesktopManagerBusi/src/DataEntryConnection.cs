/*
 * Holds every field that a data entry can carry, whatever its kind. One entry may have several
 * kinds, listed in ConnectionTypes, and HasType asks whether one of them is present.
 * ConnectionTypeInfos exposes the same list as an array and copies it in both directions, so edits
 * to a returned array do not reach the entry. Most other members are plain storage for web logins,
 * one-time codes, notes and browser options.
 */
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The fields of a data entry (a web login, a secure note...).
    /// </summary>
    public class DataEntryConnection
    {
        public List<DataEntryConnectionTypeInfo> ConnectionTypes { get; set; } = new List<DataEntryConnectionTypeInfo>();

        public SecureNoteType SecureNoteType { get; set; }

        public string SecureNoteRtf { get; set; }

        public string Url { get; set; }

        public string WebDomain { get; set; }

        public string WebPassword { get; set; }

        public string WebUserName { get; set; }

        /// <summary>
        /// The getter builds a new array on each read. The setter replaces the list with a new one
        /// built from the array, so a null array throws instead of clearing the kinds.
        /// </summary>
        public DataEntryConnectionTypeInfo[] ConnectionTypeInfos
        {
            get => ConnectionTypes.ToArray();
            set => ConnectionTypes = new List<DataEntryConnectionTypeInfo>(value);
        }

        public string CredentialConnectionID { get; set; }

        /// <summary>
        /// A new entry starts with no default action and the default browser-extension mode.
        /// </summary>
        public DefaultEntryAction DefaultAction { get; set; } = DefaultEntryAction.None;

        public string Host { get; set; }

        /// <summary>
        /// Read-only, and always the same value as Url.
        /// </summary>
        public string UrlMain => Url;

        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; } = WebBrowserExtensionMode.Default;

        public bool WebEnableWebBrowserExtension { get; set; }

        public bool HasType(DataEntryConnectionType connectionType)
        {
            // True when any listed kind matches, whatever its sub-kind. An empty list gives false.
            return ConnectionTypes.Exists(info => info.DataEntryConnectionType == connectionType);
        }

        public BrowserExtensionLinkerCompareType BrowserExtensionLinkerCompareTypeWeb { get; set; }
        public WebBrowserApplication BrowserApplication { get; set; }
        public string CredentialConnectionGroup { get; set; }
        public string CredentialDynamicDescription { get; set; }
        public string CredentialDynamicValue { get; set; }
        public List<EquivalentUrlItem> EquivalentUrlItemsList { get; set; } = new List<EquivalentUrlItem>();
        public WebPrivateSessionMode PrivateSessionMode { get; set; }
        public string PrivateVaultSearchString { get; set; }
        public WebBrowserApplication WebBrowserApplication { get; set; }
        public bool WebClearCache { get; set; }
        public string WebDomainHtmlElementName { get; set; }
        public string WebFormIdHtmlElementName { get; set; }
        public string WebOTPAccount { get; set; }
        public string WebOTPApplication { get; set; }
        public OTPCodeSize WebOTPCodeSize { get; set; }
        public string WebOTPCredentialId { get; set; }
        public OTPHashAlgorithm WebOTPHashAlgorithm { get; set; }
        public string WebOTPHtmlElementName { get; set; }
        public string WebOTPKey { get; set; }
        public string WebOTPPrivateVaultSearchString { get; set; }
        public int WebOTPTimeStep { get; set; }
        public string WebPasswordHtmlElementName { get; set; }
        public string WebSubmitHtmlElementName { get; set; }
        public bool WebUrlUseRegularExpression { get; set; }
        public string WebUsernameHtmlElementName { get; set; }

        public string DownloadUrl { get; set; }

        public string Employee { get; set; }
    }
}
