namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// The generic CSV import's mapping made from a file's header: a column named like a field of the entry (any
    /// case, or one of its other usual names) fills that field.
    /// </summary>
    public static class GenericLoginCsvImporter
    {
        private static readonly Dictionary<string, string> fieldsByColumn = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Name"] = "Name", ["Title"] = "Name",
            ["Group"] = "Group", ["Folder"] = "Group",
            ["Host"] = "Host", ["HostName"] = "Host", ["Computer"] = "Host", ["Server"] = "Host",
            ["Port"] = "Port",
            ["UserName"] = "UserName", ["User"] = "UserName", ["Login"] = "UserName",
            ["Password"] = "Password",
            ["Domain"] = "Domain",
            ["Description"] = "Description", ["Notes"] = "Description",
            ["Url"] = "Url", ["WebSite"] = "Url",
            ["ConnectionType"] = "ConnectionType", ["Type"] = "ConnectionType",
            ["ConnectionSubType"] = "ConnectionSubType", ["SubType"] = "ConnectionSubType",
        };

        /// <summary>
        /// One mapping per column that names a field; with includeOtherColumns, any other column fills the entry's
        /// property of its name (Container.Property).
        /// </summary>
        public static List<CsvImportMapping> GenerateMapping(string[] header, bool includeOtherColumns)
        {
            var result = new List<CsvImportMapping>();
            foreach (var column in header)
            {
                if (fieldsByColumn.TryGetValue(column.Trim(), out var field))
                {
                    result.Add(new CsvImportMapping(field, column));
                }
                else if (includeOtherColumns && !string.IsNullOrWhiteSpace(column))
                {
                    result.Add(new CsvImportMapping(column.Trim(), column));
                }
            }

            return result;
        }
    }
}
