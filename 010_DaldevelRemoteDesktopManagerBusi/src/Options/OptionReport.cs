namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public class OptionReport
    {
        /// <summary>
        /// The report that the option is for.
        /// </summary>
        public Guid ReportID { get; set; }

        /// <summary>
        /// The user's style sheet for the report; it may hold variables.
        /// </summary>
        public string CssFilename { get; set; }
    }
}
