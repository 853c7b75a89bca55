namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of passports that expire.</summary>
public class ConnectionExpiredPassportReportDescriptor() : ReportDescriptor(new Guid("30d45e56-2a10-4eb8-9f68-78ef1f0e7ec3"), ReportType.ConnectionExpiredPassport, ReportManager.ConnectionExpiredPassportReportTemplate);
