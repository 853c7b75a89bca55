namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the accounting of the assets.</summary>
public class AssetAccountingOverviewReportDescriptor() : ReportDescriptor(new Guid("de071499-47b0-4d11-99f9-190d4cd27229"), ReportType.AssetAccountingOverview, null);
