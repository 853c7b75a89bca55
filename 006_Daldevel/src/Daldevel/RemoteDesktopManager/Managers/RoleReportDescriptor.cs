namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the roles and their rights.</summary>
public class RoleReportDescriptor() : ReportDescriptor(new Guid("d6ffe293-37ab-4a48-82a9-0ddd0d76c827"), ReportType.Role, ReportManager.RoleReportTemplate);
