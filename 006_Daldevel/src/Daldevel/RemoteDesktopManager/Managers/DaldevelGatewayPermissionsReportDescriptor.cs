namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the permissions on the gateways.</summary>
public class DaldevelGatewayPermissionsReportDescriptor() : ReportDescriptor(new Guid("0b307c5f-1947-45cd-af07-24feb8703331"), ReportType.DaldevelGatewayPermissions, null);
