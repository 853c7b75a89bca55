/*
 * Holds the list of report descriptors and the helpers that supply their templates and styling.
 * The template constants are embedded resource names that are read through GetResourceContent,
 * which returns an empty string instead of throwing when a resource cannot be loaded. The static
 * constructor fills the descriptor list once, and the list is exposed only as copies, so callers
 * cannot add or remove reports. Descriptors can be looked up by ID or by report type name, and
 * SelectReport lets the user pick one in the UI and then executes it. GetOptionReportCSS uses a
 * report ID and the user's per-report options to load an optional custom stylesheet from disk.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers;

public static class ReportManager
{
    /// <summary>
    /// Each value is a full manifest resource name, made of a namespace path and an .hbs file name,
    /// meant to be passed to GetResourceContent.
    /// </summary>
    public const string ClipboardReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ClipboardDiagnostic.hbs";
    public const string ConnectionExpiredEntryReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredEntryReport.hbs";
    public const string ConnectionExpiredPassportReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredPassportReport.hbs";
    public const string ConnectionExpiredSoftwareReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredSoftwareReport.hbs";
    public const string ConnectionExpiredWarantyReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredWarantyReport.hbs";
    public const string ConnectionInformationReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionInformationReport.hbs";
    public const string ConnectionReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionReport.hbs";
    public const string ConnectionStatusReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionStatusReport.hbs";
    public const string ConnectionValidityReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionValidityReport.hbs";
    public const string CredentialEntryUsageReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.CredentialEntryUsageReport.hbs";
    public const string DashboardTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.Dashboard.hbs";
    public const string DataGridViewTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.DataGridView.hbs";
    public const string EntryOverviewTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.EntryOverview.hbs";
    public const string DataSourceSecurityReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.DataSourceSecurityReport.hbs";
    public const string InventoryReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.InventoryReport.hbs";
    public const string LastUsageLogReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.LastUsageLogReport.hbs";
    public const string NonDefaultPermissionReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.NonDefaultPermissionReport.hbs";
    public const string ReportToolReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.ReportToolReport.hbs";
    public const string RoleReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.RoleReport.hbs";
    public const string SealedEntryTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.SealedEntry.hbs";
    public const string SharedConnectionLogReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.SharedConnectionLogReport.hbs";
    public const string SoftwareLicenseReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.SoftwareLicenseReport.hbs";
    public const string SQLPermissionReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.SQLPermissionReport.hbs";
    public const string TemporaryAccessRequestsReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.TemporaryAccessRequestsReport.hbs";
    public const string UserActivityReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.UserActivityReport.hbs";
    public const string UserReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.UserReport.hbs";
    public const string UserRepositoryReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.UserRepositoryReport.hbs";
    public const string VPNEntryUsageReportTemplate = "Daldevel.RemoteDesktopManager.Resources.Reports.VPNEntryUsageReport.hbs";

    /// <summary>
    /// The list is filled once, in the static constructor, and the order of registration is the
    /// order in which reports appear in Reports and CustomizableReports.
    /// </summary>
    private static readonly List<ReportDescriptor> reports;

    static ReportManager()
    {
        reports = [];
        DefineReports();
    }

    /// <summary>
    /// Constant true: no runtime condition switches reporting off.
    /// </summary>
    public static bool IsSupported => true;

    /// <summary>
    /// This is a copy of the list, so changing the returned array does not change the registry.
    /// </summary>
    public static ReportDescriptor[] Reports => [.. reports];

    public static ReportDescriptor[] CustomizableReports
    {
        // The filter runs on every access and also returns a new array each time.
        get { return [.. reports.Where(report => report.IsCustomizable)]; }
    }

    public static string GetHandlebarPartialTemplateByName(string partialName)
    {
        // For example, partialName "Header" resolves to the resource
        // Daldevel.RemoteDesktopManager.Resources.Reports.Partials.Header.hbs, and a name with no
        // matching resource gives an empty string.
        return GetResourceContent($"Daldevel.RemoteDesktopManager.Resources.Reports.Partials.{partialName}.hbs");
    }

    public static string GetOptionReportCSS(ConnectionEngine engine, Guid reportID)
    {
        // The empty-ID check runs before the engine assertion, so a null engine is accepted when
        // no report ID is given.
        if (reportID == Guid.Empty)
        {
            return string.Empty;
        }

        engine.AssertNotNull();

        // retrieve the custom CSS
        string cssFilename = null;
        // Only the first option whose ReportID matches is used, and any later duplicates are
        // ignored.
        foreach (OptionReport option in OptionManager.Options.ReportsArray)
        {
            if (option.ReportID != reportID)
            {
                continue;
            }

            // Variables in the stored path are expanded against the engine before the file
            // existence check.
            cssFilename = VariableManager.ExpandVariables(engine, option.CssFilename);
            break;
        }

        // No matching option, an empty path, or a file that does not exist all give an empty
        // string rather than an error.
        if (string.IsNullOrEmpty(cssFilename) || !File.Exists(cssFilename))
        {
            return string.Empty;
        }

        // Read errors after the existence check, such as denied access, are not caught here and
        // reach the caller.
        return File.ReadAllText(cssFilename);
    }

    public static ReportDescriptor GetReportDescriptor(Guid reportID)
    {
        // Returns null when no registered descriptor has this ID.
        return reports.FirstOrDefault(reportDescriptor => reportDescriptor.ReportID == reportID);
    }

    public static ReportDescriptor GetReportDescriptorByReportType(string reportType)
    {
        // The comparison ignores case against the string form of each descriptor's ReportType, so
        // "Abc" and "abc" select the same descriptor. reportType must not be null, because it is
        // lowered before any lookup.
        reportType = reportType.ToLowerInvariant();
        return reports.FirstOrDefault(reportDescriptor => reportDescriptor.ReportType.ToString().ToLowerInvariant() == reportType);
    }

    public static string GetResourceContent(string resourceName)
    {
        try
        {
            // Any exception from loading is logged at debug level and turned into an empty string,
            // so callers must treat an empty result as a template that was not found.
            return ManifestManager.GetText(resourceName);
        }
        catch (Exception e)
        {
            LogManager.LogDebug(e, false, true);
            return string.Empty;
        }
    }

    public static void SelectReport(ConnectionEngine engine)
    {
        ReportDescriptor reportDescriptor = UIService.ShowSelectReport(engine);
        // When the selection dialog returns null, nothing is executed.
        reportDescriptor?.Execute(engine, false);
    }

    /// <summary>
    /// A report is reachable through Reports, CustomizableReports and both lookup methods only if
    /// its descriptor is added here.
    /// </summary>
    private static void DefineReports()
    {
        // Register our reports
        reports.Add(new ConnectionExpiredEntryReportDescriptor());
        reports.Add(new ConnectionExpiredPassportReportDescriptor());
        reports.Add(new ConnectionStatusReportDescriptor());
        reports.Add(new CredentialEntryUsageReportDescriptor());
        reports.Add(new VPNEntryUsageReportDescriptor());
        reports.Add(new ConnectionReportDescriptor());
        reports.Add(new DataSourceSecurityReportDescriptor());
        reports.Add(new UserReportDescriptor());
        reports.Add(new UserRepositoryReportDescriptor());
        reports.Add(new AssetAccountingOverviewReportDescriptor());
        reports.Add(new AssetOverviewReportDescriptor());
        reports.Add(new ConnectionExpiredWarrantyReportDescriptor());
        reports.Add(new LastUsageLogReportDescriptor());
        reports.Add(new SoftwareLicenseReportDescriptor());
        reports.Add(new NonDefaultPermissionReportDescriptor());
        reports.Add(new RoleReportDescriptor());
        reports.Add(new DaldevelGatewayPermissionsReportDescriptor());
        reports.Add(new SecurityDashboardReportDescriptor());
        reports.Add(new AdministratorPermissionsReportDescriptor());
        reports.Add(new SystemPermissionsReportDescriptor());
        reports.Add(new ConnectionsPermissionsReportDescriptor());
        reports.Add(new VaultPermissionsReportDescriptor());
    }
}
