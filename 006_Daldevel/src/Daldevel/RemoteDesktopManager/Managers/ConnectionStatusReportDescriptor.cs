namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the status of the entries.</summary>
public class ConnectionStatusReportDescriptor() : ReportDescriptor(new Guid("75672443-a19d-4acb-98f9-5cf551ed17a3"), ReportType.ConnectionStatus, ReportManager.ConnectionStatusReportTemplate);
