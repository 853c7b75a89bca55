/*
 * Gives report code one place to get the names of the Handlebars report templates and to reach
 * ReportManager's report helpers. Each template property returns a fixed dotted name: the
 * namespace, then a Resources.Reports folder, then a file ending in .hbs. None of these properties
 * loads or checks the file. The four methods forward their arguments to static ReportManager
 * methods and return the results unchanged, so the class adds no caching or state and any instance
 * behaves the same.
 */
using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// ServiceInitializer registers one instance of this class under IReportService.
    /// </summary>
    public class ReportService : IReportService
    {
        public string ServiceName
        {
            get { return "ReportService"; }
        }

        /// <summary>
        /// All template names share the prefix Daldevel.RemoteDesktopManager.Resources.Reports and
        /// differ only in file name. If a template is renamed or moved in the resources, the
        /// matching string here has to be changed by hand, since nothing derives it.
        /// </summary>
        public string ConnectionExpiredEntryReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredEntryReport.hbs"; }
        }

        public string ConnectionExpiredPassportReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredPassportReport.hbs"; }
        }

        public string ConnectionExpiredSoftwareReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredSoftwareReport.hbs"; }
        }

        /// <summary>
        /// The name keeps the spelling Waranty, so any lookup that uses this string depends on that
        /// exact text.
        /// </summary>
        public string ConnectionExpiredWarantyReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionExpiredWarantyReport.hbs"; }
        }

        public string ConnectionInformationReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionInformationReport.hbs"; }
        }

        public string ConnectionReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionReport.hbs"; }
        }

        public string ConnectionStatusReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionStatusReport.hbs"; }
        }

        public string ConnectionValidityReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ConnectionValidityReport.hbs"; }
        }

        public string CredentialEntryUsageReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.CredentialEntryUsageReport.hbs"; }
        }

        public string DashboardTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.Dashboard.hbs"; }
        }

        public string DataSourceSecurityReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.DataSourceSecurityReport.hbs"; }
        }

        public string LastUsageLogReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.LastUsageLogReport.hbs"; }
        }

        public string NonDefaultPermissionReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.NonDefaultPermissionReport.hbs"; }
        }

        public string ReportToolReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.ReportToolReport.hbs"; }
        }

        public string RoleReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.RoleReport.hbs"; }
        }

        public string SharedConnectionLogReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.SharedConnectionLogReport.hbs"; }
        }

        public string SoftwareLicenseReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.SoftwareLicenseReport.hbs"; }
        }

        public string SQLPermissionReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.SQLPermissionReport.hbs"; }
        }

        public string TemporaryAccessRequestsReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.TemporaryAccessRequestsReport.hbs"; }
        }

        public string UserActivityReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.UserActivityReport.hbs"; }
        }

        public string UserReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.UserReport.hbs"; }
        }

        public string UserRepositoryReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.UserRepositoryReport.hbs"; }
        }

        public string VPNEntryUsageReportTemplate
        {
            get { return "Daldevel.RemoteDesktopManager.Resources.Reports.VPNEntryUsageReport.hbs"; }
        }

        /// <summary>
        /// Returns whatever ReportManager finds for the partial name; how unknown or null names are
        /// handled is left to the manager.
        /// </summary>
        public string GetHandlebarPartialTemplateByName(string partialName)
        {
            return ReportManager.GetHandlebarPartialTemplateByName(partialName);
        }

        /// <summary>
        /// The engine and report id are passed on untouched, and the manager's string is returned
        /// as is.
        /// </summary>
        public string GetOptionReportCSS(ConnectionEngine engine, Guid reportID)
        {
            return ReportManager.GetOptionReportCSS(engine, reportID);
        }

        /// <summary>
        /// Forwards the id and returns the manager's descriptor unchanged; this class does no
        /// lookup of its own.
        /// </summary>
        public ReportDescriptor GetReportDescriptor(Guid reportID)
        {
            return ReportManager.GetReportDescriptor(reportID);
        }

        /// <summary>
        /// No prefix is added here, so the caller's string must already be the full name the
        /// manager expects.
        /// </summary>
        public string GetResourceContent(string resourceName)
        {
            return ReportManager.GetResourceContent(resourceName);
        }
    }
}
