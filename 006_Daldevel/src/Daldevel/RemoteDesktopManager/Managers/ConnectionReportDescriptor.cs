namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the entries and their settings.</summary>
public class ConnectionReportDescriptor() : ReportDescriptor(new Guid("80b199b2-ce8b-4210-9434-a25d7d87e151"), ReportType.Connection, ReportManager.ConnectionReportTemplate);
