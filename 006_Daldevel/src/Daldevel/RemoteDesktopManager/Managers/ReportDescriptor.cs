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
        /// Shows the report of the engine's data source.
        /// </summary>
        public void Execute(ConnectionEngine engine, bool showOptions)
        {
            Kernel.UIService.ShowReport(engine, this, showOptions);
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
