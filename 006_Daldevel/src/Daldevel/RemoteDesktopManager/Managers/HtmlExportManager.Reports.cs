using System;
using HandlebarsDotNet;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class HtmlExportManager
    {
        /// <summary>
        /// The page of a report of the catalogue: its template (a report without one is the report page that the
        /// templates share) with the report's style sheet, the one that the user sets for it or else the app's.
        /// </summary>
        public static string ExportReport(ConnectionEngine engine, Guid reportID, string templateName, object model)
        {
            var handlebarReportContext = Handlebars.Create();
            string reportIDText = reportID.ToString();

            handlebarReportContext.RegisterTemplate("ReportPage", ReportManager.GetHandlebarPartialTemplateByName("ReportPage"));
            handlebarReportContext.RegisterTemplate("cssText", "<style type=\"text/css\">" + GetCssReportContent(engine, ref reportIDText) + "</style>");
            return handlebarReportContext.Compile(templateName == null ? "{{> ReportPage}}" : ReportManager.GetResourceContent(templateName))(model);
        }
    }
}
