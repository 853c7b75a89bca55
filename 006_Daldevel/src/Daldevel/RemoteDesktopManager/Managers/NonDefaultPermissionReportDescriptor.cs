namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the entries whose permissions are not the default ones.</summary>
public class NonDefaultPermissionReportDescriptor() : ReportDescriptor(new Guid("a08f14b1-5e84-427a-810f-3a23a8878888"), ReportType.NonDefaultPermission, ReportManager.NonDefaultPermissionReportTemplate);
