using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Which kinds of entry are sessions: all but folders, credentials, data entries, contacts, documents, tools, VPNs,
    /// synchronizers and the privileged-access and data-source entries.
    /// </summary>
    public static class ConnectionDefinitionManager
    {
        private static readonly ConnectionType[] notSessions =
        {
            ConnectionType.Group, ConnectionType.Credential, ConnectionType.DataEntry, ConnectionType.Contact, ConnectionType.Document,
            ConnectionType.MacroScriptTool, ConnectionType.VPN, ConnectionType.SyncProfile, ConnectionType.DataSourceRoot,
            ConnectionType.PamProfile, ConnectionType.PamProvider, ConnectionType.PamScriptConfiguration, ConnectionType.TemplateGroup
        };

        public static bool IsSessionType(ConnectionType connectionType) => System.Array.IndexOf(notSessions, connectionType) < 0;
    }
}
