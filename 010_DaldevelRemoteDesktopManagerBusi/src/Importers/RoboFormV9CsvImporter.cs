/*
 * Imports a RoboForm CSV export as web connections. GetMapping finds columns by trying several
 * header spellings, ignoring case. Import then processes each row: it trims leading slashes from
 * the folder cell, reads the mapped fields by header name, and keeps the row only if some field
 * has data. A row that throws is logged with its 1-based number and skipped, and the remaining
 * rows are still imported.
 */
using Daldevel.RemoteDesktopManager.Business.Importers;
using Daldevel.Utils;
using System;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public sealed class RoboFormV9CsvImporter : CsvPasswordImporter
    {
        public RoboFormV9CsvImporter(ICsvPasswordImporterExecutionContext context) : base(context)
        {

        }

        /// <summary>
        /// Returns null for a null or empty header. A missing name column falls back to the first
        /// header, and any other missing column maps to an empty name, for which GetData returns an
        /// empty string. The slot between user name and password is always left empty.
        /// </summary>
        protected override CsvImportMapping? GetMapping(string[] csvHeader)
        {
            if (csvHeader == null || csvHeader.Length == 0)
            {
                return null;
            }

            var name = FindColumn(csvHeader, "Name", "Title");
            var url = FindColumn(csvHeader, "Url", "URL", "Website");
            var username = FindColumn(csvHeader, "Login", "Username", "User");
            var password = FindColumn(csvHeader, "Pwd", "Password", "Pass");
            var note = FindColumn(csvHeader, "Note", "Notes", "Description");
            var group = FindColumn(csvHeader, "Folder", "Group", "Category");

            var mapping = new CsvImportMapping(
                group ?? string.Empty,
                name ?? csvHeader[0],
                url ?? string.Empty,
                username ?? string.Empty,
                string.Empty,
                password ?? string.Empty,
                note ?? string.Empty);

            return mapping;
        }

        /// <summary>
        /// Tries the candidates in order, so the first candidate present wins, not the first
        /// matching header. It returns the header's own spelling, or null. For example, headers
        /// [Url, Title, Name] with candidates "Name", "Title" give "Name".
        /// </summary>
        private static string FindColumn(string[] headers, params string[] candidates)
        {
            return candidates
                .Select(candidate => headers.FirstOrDefault(h => h.Equals(candidate, StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault(match => match != null);
        }

        /// <summary>
        /// A null csv returns an empty array silently. No rows, or no mapping, shows an error
        /// message and returns an empty array.
        /// </summary>
        public Connection[] Import(Csv csv, ConnectionType connectionType, DataEntryConnectionType? dataEntryConnectionType, string baseGroup)
        {
            if (csv == null)
            {
                return Array.Empty<Connection>();
            }

            if (csv.Rows.Length == 0)
            {
                this.context.ShowErrorMessage(string.Format(Properties.MsgResources.UnableToLoadTheData));
                return Array.Empty<Connection>();
            }

            var mapping = GetMapping(csv.Header);

            if (mapping == null)
            {
                this.context.ShowErrorMessage(string.Format(Properties.MsgResources.UnableToLoadTheData));
                return Array.Empty<Connection>();
            }

            var connections = new System.Collections.Generic.List<Connection>();
            var index = 0;

            foreach (var row in csv.Rows)
            {
                // The counter is incremented before the try block, so the error log reports
                // 1-based row numbers even for rows that fail.
                index++;

                try
                {
                    var transformedRow = this.TransformCsvFormat(row, csv.Header);
                    // Rows shorter than the header are skipped silently, so the later lookups by
                    // header position stay within the row's values.
                    if (transformedRow.Values.Length < csv.Header.Length)
                    {
                        continue;
                    }

                    var connection = this.context.CreateConnectionInstance(ConnectionType.Web);
                    if (connection == null)
                    {
                        continue;
                    }

                    connection.Name = GetData(transformedRow, csv.Header, mapping.NameFieldName);
                    connection.ConnectionType = ConnectionType.Web;

                    connection.Web.UserName = GetData(transformedRow, csv.Header, mapping.UserNameFieldName);
                    connection.Web.Password = GetData(transformedRow, csv.Header, mapping.PasswordFieldName);

                    // MatchUrl is read through its literal header name rather than the mapping. A
                    // non-empty value is added as an equivalent URL.
                    var matchUrl = GetData(transformedRow, csv.Header, "MatchUrl");
                    if (!string.IsNullOrEmpty(matchUrl))
                    {
                        connection.Web.EquivalentUrlItemsList.Add(new EquivalentUrlItem { Url = matchUrl });
                    }

                    connection.WebBrowserUrl = GetData(transformedRow, csv.Header, mapping.UrlFieldName);
                    // The folder cell is combined with the caller's baseGroup, and a missing
                    // folder column leaves baseGroup as the group.
                    connection.Group = GetGroup(transformedRow, csv.Header, mapping.GroupFieldName, baseGroup);
                    connection.Description = GetData(transformedRow, csv.Header, mapping.DescriptionFieldName);
                    connection.OpenEmbedded = true;

                    // An unnamed row takes its URL as its name.
                    if (string.IsNullOrEmpty(connection.Name))
                    {
                        connection.Name = connection.WebBrowserUrl;
                    }

                    // A row is dropped only when every field is empty, such as a blank trailing
                    // line.
                    if (string.IsNullOrEmpty(connection.Name) &&
                        string.IsNullOrEmpty(connection.Description) &&
                        string.IsNullOrEmpty(connection.Web.UserName) &&
                        string.IsNullOrEmpty(connection.Web.Domain) &&
                        string.IsNullOrEmpty(connection.Web.Password) &&
                        string.IsNullOrEmpty(connection.WebBrowserUrl) &&
                        connection.Web.EquivalentUrlItemsList.IsNullOrEmpty())
                    {
                        continue;
                    }

                    connections.Add(connection);
                }
                catch (Exception e)
                {
                    this.context.LogSilentError(e);
                    this.context.LogSilentError("Import error at row " + index);
                }
            }

            return connections.ToArray();
        }

        /// <summary>
        /// Passes a null header, so the row comes back unchanged.
        /// </summary>
        public override CsvRow TransformCsvFormat(CsvRow row)
        {
            return this.TransformCsvFormat(row, null);
        }

        /// <summary>
        /// Changes the row in place: leading '/' characters are removed from the folder cell, so
        /// "/Work/Mail" becomes "Work/Mail", and a null cell becomes an empty string.
        /// </summary>
        private CsvRow TransformCsvFormat(CsvRow row, string[] header)
        {
            if (header != null)
            {
                var groupHeader = FindColumn(header, "Folder", "Group", "Category");
                if (groupHeader != null)
                {
                    for (var i = 0; i < header.Length; i++)
                    {
                        if (header[i].Equals(groupHeader, StringComparison.OrdinalIgnoreCase))
                        {
                            row.Values[i] = row.Values[i]?.TrimStart('/') ?? string.Empty;
                            break;
                        }
                    }
                }
            }

            return row;
        }

        /// <summary>
        /// Returns the cell under the first header that equals tag, ignoring case. An empty tag, no
        /// matching header or a null cell gives an empty string.
        /// </summary>
        private static string GetData(CsvRow csvRow, string[] header, string tag)
        {
            if (string.IsNullOrEmpty(tag)) return string.Empty;

            for (var i = 0; i < header.Length; i++)
            {
                if (header[i].Equals(tag, StringComparison.OrdinalIgnoreCase))
                {
                    return csvRow.Values[i] ?? string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Works like GetData but combines the cell with currentGroup through FileUtils.Combine. An
        /// empty tag or no matching header returns currentGroup unchanged.
        /// </summary>
        private static string GetGroup(CsvRow csvRow, string[] header, string tag, string currentGroup)
        {
            if (string.IsNullOrEmpty(tag)) return currentGroup;

            for (var i = 0; i < header.Length; i++)
            {
                if (header[i].Equals(tag, StringComparison.OrdinalIgnoreCase))
                {
                    var group = csvRow.Values[i] ?? string.Empty;
                    return FileUtils.Combine(currentGroup, group);
                }
            }

            return currentGroup;
        }
    }
}
