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

        public DataEntryConnectionTypeInfo[] ConnectionTypeInfos => ConnectionTypes.ToArray();

        public string CredentialConnectionID { get; set; }

        public DefaultEntryAction DefaultAction { get; set; } = DefaultEntryAction.None;

        public string Host { get; set; }

        public string UrlMain => Url;

        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; } = WebBrowserExtensionMode.Default;

        public bool WebEnableWebBrowserExtension { get; set; }

        public bool HasType(DataEntryConnectionType connectionType)
        {
            return ConnectionTypes.Exists(info => info.DataEntryConnectionType == connectionType);
        }
    }
}
