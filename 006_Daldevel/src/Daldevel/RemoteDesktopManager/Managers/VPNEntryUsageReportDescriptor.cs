namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the entries that use each VPN entry.</summary>
public class VPNEntryUsageReportDescriptor() : ReportDescriptor(new Guid("dd76af59-a5f6-49e8-8c02-4ad0dfe012dc"), ReportType.VPNEntryUsage, ReportManager.VPNEntryUsageReportTemplate);
