namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the security dashboard.</summary>
public class SecurityDashboardReportDescriptor() : ReportDescriptor(new Guid("420a4c9d-8063-4d90-8580-94656036228d"), ReportType.SecurityDashboard, ReportManager.DashboardTemplate);
