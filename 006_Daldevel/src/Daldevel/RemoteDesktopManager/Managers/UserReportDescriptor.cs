namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the users of the data source.</summary>
public class UserReportDescriptor() : ReportDescriptor(new Guid("2f0f9bec-8981-4bcb-bb66-c20d175550c7"), ReportType.User, ReportManager.UserReportTemplate);
