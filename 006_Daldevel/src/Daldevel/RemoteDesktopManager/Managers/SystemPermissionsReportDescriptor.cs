namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the system permissions.</summary>
public class SystemPermissionsReportDescriptor() : ReportDescriptor(new Guid("b79d4bf1-5479-44e7-a2b5-ee632619ad14"), ReportType.SystemPermissions, null);
