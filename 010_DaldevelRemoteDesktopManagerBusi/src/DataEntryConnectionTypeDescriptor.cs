using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of data entry (a web login, a credit card...); each engine works on its own copy.
    /// </summary>
    public abstract class DataEntryConnectionTypeDescriptor(DataEntryConnectionType connectionType) : BaseConnectionTypeDescriptor
    {
        public DataEntryConnectionType ConnectionType => connectionType;

        public override string TypeID => DataEntryConnectionTypeManager.GetTypeID(ConnectionType, SubType);

        /// <summary>
        /// The copy actions that this kind adds to an entry's menu: none unless a kind has some.
        /// </summary>
        public virtual ConnectionCustomAction[] ClipboardCustomActions => Array.Empty<ConnectionCustomAction>();

        public ConnectionEngine Engine { get; private set; }

        public bool IsOfType(DataEntryConnectionType connectionType, string connectionSubType)
        {
            return ConnectionType == connectionType && IsSubType(connectionSubType);
        }

        public DataEntryConnectionTypeDescriptor NewInstance() => (DataEntryConnectionTypeDescriptor)MemberwiseClone();

        public void LoadEngine(ConnectionEngine engine) => Engine = engine;

        /// <summary>
        /// The rows of a data entry's fields: its credentials (the password concealed) and its note.
        /// </summary>
        public override OverviewRow[] ExportToHtml(Connection connection, HtmlExportParameters parameters)
        {
            var data = connection.DataEntry;
            return CreateHtmlRows(null, data.WebUserName, data.WebDomain, data.WebPassword, parameters, new OverviewRow { ClassName = "SecureNote", Label = RemoteDesktopManager.Properties.UIResources.lblNote, Value = RtfHelper.ToText(data.SecureNoteRtf) });
        }
    }
}
