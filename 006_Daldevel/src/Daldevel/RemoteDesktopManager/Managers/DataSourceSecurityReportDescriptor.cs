namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the security settings of the data source.</summary>
public class DataSourceSecurityReportDescriptor() : ReportDescriptor(new Guid("60f10dc3-e144-4fb2-9b3b-28dfca66ae5b"), ReportType.DataSourceSecurity, ReportManager.DataSourceSecurityReportTemplate);
