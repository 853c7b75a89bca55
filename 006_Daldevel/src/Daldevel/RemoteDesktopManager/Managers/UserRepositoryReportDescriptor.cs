namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the vaults that each user reaches.</summary>
public class UserRepositoryReportDescriptor() : ReportDescriptor(new Guid("56a0e634-b814-49ee-8554-e95e8e28eeb9"), ReportType.UserRepository, ReportManager.UserRepositoryReportTemplate);
