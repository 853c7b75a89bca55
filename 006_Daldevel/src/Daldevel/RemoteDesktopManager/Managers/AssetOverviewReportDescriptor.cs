namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the assets.</summary>
public class AssetOverviewReportDescriptor() : ReportDescriptor(new Guid("b65aba72-3245-468f-9f83-ab31cbbdfb5b"), ReportType.AssetOverview, null);
