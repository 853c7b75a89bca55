namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A list shown in the app (its columns and rows of text) exported as an HTML report.
    /// </summary>
    public class DataGridViewTemplateModel
    {
        public string Title { get; set; }

        public string[] Headers { get; set; }

        public string[][] Rows { get; set; }
    }
}
