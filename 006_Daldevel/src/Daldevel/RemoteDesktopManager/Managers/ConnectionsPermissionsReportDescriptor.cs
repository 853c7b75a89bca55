namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the permissions on the entries.</summary>
public class ConnectionsPermissionsReportDescriptor() : ReportDescriptor(new Guid("9555f8f7-9fda-4e95-9e3b-dcbdfad604df"), ReportType.ConnectionsPermissions, null);
