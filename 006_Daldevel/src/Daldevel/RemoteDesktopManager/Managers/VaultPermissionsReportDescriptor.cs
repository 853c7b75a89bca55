namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the permissions on the vaults.</summary>
public class VaultPermissionsReportDescriptor() : ReportDescriptor(new Guid("77c69fa6-b9e7-4b54-9c7d-a1124185dc12"), ReportType.VaultPermissions, null);
