// The kinds of session: web sites, cloud and server consoles, reports.
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A web site's host and port are those of its address.
    /// </summary>
    public class WebBrowserConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.WebBrowser)
    {
        /// <summary>
        /// Web sites are the only kind in this group that opens embedded; the other descriptors
        /// keep the base's value.
        /// </summary>
        public override bool SupportEmbedded => true;

        public override string GetHost(Connection connection) => Uri.TryCreate(connection.WebBrowserUrl, UriKind.Absolute, out var uri) ? uri.Host : connection.WebBrowserUrl ?? string.Empty;

        public override int GetHostPort(Connection connection) => Uri.TryCreate(connection.WebBrowserUrl, UriKind.Absolute, out var uri) ? uri.Port : 0;
    }

    /// <summary>
    /// Descriptors given only a type use the base's one-argument constructor; those with a second
    /// number pass it to the base unchanged.
    /// </summary>
    public class AzureConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Azure);
    public class AwsConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.AWSConsole);
    public class EntraIDConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.EntraIDConsole);
    public class GoogleWorkspaceConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.GoogleWorkspace);
    public class ActiveDirectoryConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.ActiveDirectoryConsole, 389);
    public class MsSQLServerConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SqlServerConsole, 1433);
    public class RDGatewayConsoleConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.RDGatewayConsole);
    public class SplunkConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Splunk, 8000);

    public class SpiceworksConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Spiceworks)
    {
        /// <summary>
        /// Spiceworks is the only descriptor here marked deprecated.
        /// </summary>
        public override bool IsDeprecated => true;
    }

    public class AIAssistantConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.AIAssistant);
    public class DataReportConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.DataReport);
    public class InventoryReportConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.InventoryReport);
    public class SNMPReportConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SNMPReport, 161);
    public class DatabaseConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.Database);
}
