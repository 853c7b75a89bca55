namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>The report of the administrators' permissions.</summary>
public class AdministratorPermissionsReportDescriptor() : ReportDescriptor(new Guid("f1d43a59-2efa-4adb-800e-3a0a52ae20e9"), ReportType.AdministratorPermissions, null);
