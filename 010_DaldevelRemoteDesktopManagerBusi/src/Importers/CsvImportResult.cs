namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// The entries that the generic CSV import made, or why it could not.
    /// </summary>
    public class CsvImportResult
    {
        public Connection[] Connections { get; set; } = [];

        public string ErrorMessage { get; set; }
    }
}
