using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// Base of the importers of password managers' CSV exports: reads the file with its own header or the importer's
    /// (dynamic) one, fills each entry through the importer's column mapping and counts the rows skipped (nothing to
    /// import) and in error.
    /// </summary>
    public abstract class CsvPasswordImporter
    {
        protected readonly ICsvPasswordImporterExecutionContext context;

        protected CsvPasswordImporter(ICsvPasswordImporterExecutionContext context)
        {
            this.context = context;
        }

        public int ErrorCount { get; protected set; }

        public int SkipCount { get; protected set; }

        /// <summary>
        /// The file's first line names its columns.
        /// </summary>
        public virtual bool HasHeader => true;

        /// <summary>
        /// The column names the importer reads the file with, in place of the file's header; null keeps the file's.
        /// </summary>
        protected virtual string[]? GetDynamicHeader()
        {
            return null;
        }

        protected abstract CsvImportMapping? GetMapping(string[] csvHeader);

        public Csv ReadCsv(string fileName)
        {
            var csv = Csv.Load(fileName, this.HasHeader);
            csv.Header = this.GetDynamicHeader() ?? csv.Header;
            return csv;
        }

        /// <summary>
        /// The row as the importer reads it: values that are still quoted lose their quotes.
        /// </summary>
        public virtual CsvRow TransformCsvFormat(CsvRow row)
        {
            return new CsvRow(row.Values.Select(v => (v ?? string.Empty).RemoveQuotes()).ToArray());
        }

        /// <summary>
        /// The row's value in the column named tag (any case); empty when there is no such column.
        /// </summary>
        protected static string GetData(CsvRow csvRow, string[] header, string? tag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return string.Empty;
            }

            for (var i = 0; i < header.Length; i++)
            {
                if (header[i].RemoveQuotes().Equals(tag, StringComparison.OrdinalIgnoreCase))
                {
                    return csvRow.Values[i];
                }
            }

            return string.Empty;
        }

        public Connection[] Import(Csv? csv, ConnectionType connectionType, string? baseGroup)
        {
            if (csv == null)
            {
                return Array.Empty<Connection>();
            }

            var mapping = this.GetMapping(csv.Header);
            if (csv.Rows.Length == 0 || mapping == null)
            {
                this.context.ShowErrorMessage(MsgResources.UnableToLoadTheData);
                return Array.Empty<Connection>();
            }

            var result = new List<Connection>();
            var rowIndex = 0;
            foreach (var row in csv.Rows)
            {
                rowIndex++;
                try
                {
                    var csvRow = this.TransformCsvFormat(row);
                    var connection = this.context.CreateConnectionInstance(connectionType);
                    if (connection == null)
                    {
                        continue;
                    }

                    connection.Name = GetData(csvRow, csv.Header, mapping.NameFieldName);
                    connection.Description = GetData(csvRow, csv.Header, mapping.DescriptionFieldName);
                    connection.HostUserName = GetData(csvRow, csv.Header, mapping.UserNameFieldName);
                    connection.HostDomain = GetData(csvRow, csv.Header, mapping.DomainFieldName);
                    connection.HostPassword = GetData(csvRow, csv.Header, mapping.PasswordFieldName);
                    connection.WebBrowserUrl = GetData(csvRow, csv.Header, mapping.UrlFieldName);
                    connection.Group = FileUtils.Combine(baseGroup, GetData(csvRow, csv.Header, mapping.GroupFieldName));
                    connection.OpenEmbedded = true;

                    if (string.IsNullOrEmpty(connection.Name))
                    {
                        connection.Name = connection.WebBrowserUrl;
                    }

                    if (string.IsNullOrEmpty(connection.Name) && string.IsNullOrEmpty(connection.Description) && string.IsNullOrEmpty(connection.HostUserName) && string.IsNullOrEmpty(connection.HostPassword))
                    {
                        this.SkipCount++;
                        continue;
                    }

                    result.Add(connection);
                }
                catch (Exception ex)
                {
                    this.ErrorCount++;
                    this.context.LogSilentError(ex);
                    this.context.LogSilentError($"Import error at row {rowIndex}");
                }
            }

            return result.ToArray();
        }
    }
}
