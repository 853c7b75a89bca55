namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the software licences.</summary>
public class SoftwareLicenseReportDescriptor() : ReportDescriptor(new Guid("aa62f66a-c1fd-40cb-9809-cb042d2ca9d3"), ReportType.SoftwareLicense, ReportManager.SoftwareLicenseReportTemplate);
