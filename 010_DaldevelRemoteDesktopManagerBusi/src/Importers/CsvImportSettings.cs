namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// What the generic CSV import reads (the file, its delimiter and header), how it makes the entries and which
    /// folder they go in.
    /// </summary>
    public class CsvImportSettings
    {
        public string CsvFilePath { get; set; }

        public string Delimiter { get; set; } = ",";

        public bool IsUsingFilePath { get; set; }

        public bool HasHeader { get; set; }

        public string Group { get; set; }

        /// <summary>
        /// The entries go under Group even when their row names a folder.
        /// </summary>
        public bool ForceUseGroup { get; set; }

        public CsvImportMapping[] ImportMappings { get; set; } = [];

        public GenericCsvImportMode ConnectionType { get; set; }

        public Guid TemplateId { get; set; }
    }
}
