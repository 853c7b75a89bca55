namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of when each entry was last used.</summary>
public class LastUsageLogReportDescriptor() : ReportDescriptor(new Guid("08255a51-c0a4-4681-ae90-adf54c72cda1"), ReportType.LastUsageLog, ReportManager.LastUsageLogReportTemplate);
