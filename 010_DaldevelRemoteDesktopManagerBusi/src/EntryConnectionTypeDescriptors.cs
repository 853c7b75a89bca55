// The kinds of session: entries that are not sessions: folders, credentials, documents, tools.
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Each class here only fixes the ConnectionType that it passes to ConnectionTypeDescriptor,
    /// with no default port and no overrides, so all its behaviour comes from the base.
    /// </summary>
    public class HostConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Host);
    public class VPNConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.VPN);
    public class GroupTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Group);
    /// <summary>
    /// Maps to DataSourceRoot, the entry at the top of a data source.
    /// </summary>
    public class RootTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.DataSourceRoot);
    public class CredentialTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Credential);
    /// <summary>
    /// Describes the Document entry type as a whole, whereas DocumentTypeDescriptor describes one
    /// document kind and its file extensions.
    /// </summary>
    public class ConnectionDocumentTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Document);
    public class ContactDescriptor() : ConnectionTypeDescriptor(ConnectionType.Contact);
    public class DataEntryDescriptor() : ConnectionTypeDescriptor(ConnectionType.DataEntry);
    /// <summary>
    /// Maps to MacroScriptTool, not to a value named after session tools.
    /// </summary>
    public class SessionToolDescriptor() : ConnectionTypeDescriptor(ConnectionType.MacroScriptTool);
    /// <summary>
    /// Describes the SyncProfile entry type; running a synchronizer is SyncTypeDescriptor's job, as
    /// in EC2SyncDescriptor.
    /// </summary>
    public class ConnectionSyncTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SyncProfile);
    public class PlayListConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.PlayList);
    public class ShortcutConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Shortcut);
    public class DataSourceConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.DataSource);
    public class SmartFolderConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SmartFolder);
    public class RepositoryConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Repository);
    public class TemplateGroupConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.TemplateGroup);
    public class ScriptDashboardConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ScriptDashboard);
}
