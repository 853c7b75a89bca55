namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the entries that use each credential entry.</summary>
public class CredentialEntryUsageReportDescriptor() : ReportDescriptor(new Guid("661bb616-bcc3-40d8-a6d3-f37b997fda2d"), ReportType.CredentialEntryUsage, ReportManager.CredentialEntryUsageReportTemplate);
