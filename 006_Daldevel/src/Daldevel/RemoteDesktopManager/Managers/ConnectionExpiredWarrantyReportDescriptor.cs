namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of warranties that expire.</summary>
public class ConnectionExpiredWarrantyReportDescriptor() : ReportDescriptor(new Guid("ca79b034-4965-408d-a594-031e37ac8646"), ReportType.ConnectionExpiredWarranty, ReportManager.ConnectionExpiredWarantyReportTemplate);
