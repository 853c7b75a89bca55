namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of entries whose expiration date is past or near.</summary>
public class ConnectionExpiredEntryReportDescriptor() : ReportDescriptor(new Guid("bf974327-3ec7-44b3-92c6-1ea334920062"), ReportType.ConnectionExpiredEntry, ReportManager.ConnectionExpiredEntryReportTemplate);
