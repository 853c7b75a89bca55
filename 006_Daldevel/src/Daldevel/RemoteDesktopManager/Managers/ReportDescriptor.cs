using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// A report of the catalogue: its ID, its kind and the template of its HTML page (none for the reports that are
    /// not made from a template).
    /// </summary>
    public abstract class ReportDescriptor
    {
        private readonly string template;

        protected ReportDescriptor(Guid reportID, ReportType reportType, string template)
        {
            this.ReportID = reportID;
            this.ReportType = reportType;
            this.template = template;
        }

        public Guid ReportID { get; }

        public ReportType ReportType { get; }

        /// <summary>
        /// A report made from a template takes the style sheet that the user sets for it in the options.
        /// </summary>
        public bool IsCustomizable => this.template != null;

        /// <summary>
        /// Where the report's page is written: the app's temporary folder.
        /// </summary>
        public string FileName => Path.Combine(FileManager.TempDirectory, this.ReportType + ".html");

        /// <summary>
        /// Shows the report of the engine's data source: its page, made from its template and the engine's entries, is
        /// written in the temporary folder.
        /// </summary>
        public void Execute(ConnectionEngine engine, bool showOptions)
        {
            File.WriteAllText(this.FileName, HtmlExportManager.ExportReport(engine, this.ReportID, this.template, this.GetModel(engine)));
            Kernel.UIService.ShowReport(engine, this, showOptions);
        }

        /// <summary>
        /// The report's title and rows: those of the entries that hold what the report shows (each row starts with the
        /// entry's name and folder), else the one line that says why it has none.
        /// </summary>
        private object GetModel(ConnectionEngine engine)
        {
            Business.Connection[] entries = [.. engine.Connections];
            string[] expired = ["Name", "Folder", "Expiration"];
            (string[] Headers, IEnumerable<string[]> Rows, string Message) report = this.ReportType switch
            {
                ReportType.ConnectionExpiredEntry => (expired, Expired(entries, null), null),
                ReportType.ConnectionExpiredPassport => (expired, Expired(entries, Business.DataEntryConnectionType.Passport), null),
                ReportType.SoftwareLicense => (expired, Expired(entries, Business.DataEntryConnectionType.Software), null),
                ReportType.ConnectionStatus => (["Name", "Folder", "Status", "Status message"], Rows(entries.Where(c => !string.IsNullOrEmpty(c.Status)), c => [c.Status, c.StatusMessage]), null),
                ReportType.CredentialEntryUsage => (["Name", "Folder", "Used by"], Usage(entries, Business.ConnectionType.Credential, c => engine.FindConnection(c.CredentialConnectionID)), null),
                ReportType.VPNEntryUsage => (["Name", "Folder", "Used by"], Usage(entries, Business.ConnectionType.VPN, c => VPNManager.GetInheritedVPNConnection(engine, c)), null),
                ReportType.Connection => (["Name", "Folder", "Kind", "Host", "User"], Rows(entries, c => [LocalizationManager.GetEnumText(c.ConnectionType), ConnectionTypeManager.GetHost(engine, c), c.HostUserName]), null),
                ReportType.AssetOverview => (["Name", "Folder", "Host"], Rows(entries.Where(c => c.DataEntry.HasType(Business.DataEntryConnectionType.ITAsset)), c => [c.DataEntry.Host]), null),
                ReportType.ConnectionExpiredWarranty => (null, null, "No entry of this build holds a warranty."),
                ReportType.AssetAccountingOverview => (null, null, "No entry of this build holds the accounting of an asset."),
                ReportType.LastUsageLog => (null, null, "No entry of this build holds when it was last used."),
                _ => (null, null, $"The data source {engine.DataSource.Name} has no users.")
            };

            return new { Title = LocalizationManager.GetEnumText(this.ReportType), report.Headers, report.Rows, report.Message };
        }

        private static IEnumerable<string[]> Rows(IEnumerable<Business.Connection> entries, Func<Business.Connection, string[]> values)
        {
            return entries.Select(c => new[] { c.Name, c.Group }.Concat(values(c)).ToArray());
        }

        /// <summary>
        /// The entries (of one kind of data entry, or all) whose expiration date is past.
        /// </summary>
        private static IEnumerable<string[]> Expired(Business.Connection[] entries, Business.DataEntryConnectionType? kind)
        {
            return Rows(entries.Where(c => c.MetaInformation.Expiration < DateTime.Now && (kind == null || c.DataEntry.HasType(kind.Value))), c => [HtmlExportManager.GetRowValueDate(c.MetaInformation.Expiration)]);
        }

        /// <summary>
        /// Each entry of the kind with the names of the entries that use it.
        /// </summary>
        private static IEnumerable<string[]> Usage(Business.Connection[] entries, Business.ConnectionType type, Func<Business.Connection, Business.Connection> used)
        {
            return Rows(entries.Where(e => e.ConnectionType == type), e => [string.Join(", ", entries.Where(c => used(c) == e).Select(c => c.Name))]);
        }

        /// <summary>
        /// The style sheet of a report: the one that the user sets for it in the options, else the app's (a resource),
        /// as a style element when asked.
        /// </summary>
        public static string GetCssText(ConnectionEngine engine, string cssResourceName, Guid reportID, bool asStyleElement)
        {
            string css = ReportManager.GetOptionReportCSS(engine, reportID);

            if (string.IsNullOrEmpty(css))
            {
                css = ReportManager.GetResourceContent(cssResourceName);
            }

            return asStyleElement ? "<style type=\"text/css\">" + css + "</style>" : css;
        }
    }
}
