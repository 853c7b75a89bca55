/*
 * Turns each row of a CSV file into an entry. Import loads the file and makes each row's entry,
 * either from the template or from the type and subtype that the mappings name. It then sends
 * every other mapping through SetField and sets the folder last. The local Value function fills
 * mapping expressions row by row, so one row's values never reach another row's entry. A file that
 * cannot be read gives a result holding only its error message, and a row whose entry cannot be
 * made is logged and left out.
 */
using System.Text.RegularExpressions;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// The generic CSV import: one entry per row, made of the type the row names (or from the template), its fields
    /// filled by the mappings, where $column$ stands for the row's value in that column.
    /// </summary>
    public class CsvImportService
    {
        /// <summary>
        /// Matches $name$, where the name is the text between two dollar signs and cannot be empty.
        /// </summary>
        private static readonly Regex variable = new Regex(@"\$([^$]+)\$");

        private readonly ICsvImportServiceExecutionContext context;

        public CsvImportService(ICsvImportServiceExecutionContext context)
        {
            this.context = context;
        }

        public CsvImportResult Import(CsvImportSettings settings)
        {
            Csv csv;
            try
            {
                csv = Csv.Load(settings.CsvFilePath, settings.HasHeader, settings.Delimiter);
            }
            catch (IOException ex)
            {
                // Connections keeps its default empty array in this result.
                return new CsvImportResult { ErrorMessage = ex.Message };
            }

            var connections = new List<Connection>();
            foreach (var row in csv.Rows)
            {
                // Each $name$ becomes the row's value in the column whose trimmed header equals
                // name in any case. An unknown column, a row too short for the column, or a null
                // expression gives empty text. For example, header Host, Port and row srv, 3389
                // turn "$Host$:$Port$" into "srv:3389".
                string Value(string expression) => variable.Replace(expression ?? string.Empty, m =>
                {
                    var index = Array.FindIndex(csv.Header, h => h.Trim().Equals(m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                    return index >= 0 && index < row.Values.Length ? row.Values[index] : string.Empty;
                });

                // Only the first mapping for a field counts here, and a field with no mapping
                // gives empty text.
                string Field(string field) => Value(settings.ImportMappings.FirstOrDefault(m => m.Field == field)?.MappingField);

                var connection = settings.ConnectionType == GenericCsvImportMode.UseTemplate
                    ? this.context.CreateFromTemplate(settings.TemplateId.ToString(), false, ConnectionType.RDPConfigured)
                    : this.context.CreateConnectionByTypeName(Field("ConnectionType"), Field("ConnectionSubType"));
                if (connection == null)
                {
                    this.context.LogSilentError($"CSV import: no entry made for the row of type {Field("ConnectionType")} {Field("ConnectionSubType")}");
                    continue;
                }

                // The type and the folder are handled apart, but the subtype mapping passes
                // through SetField again.
                foreach (var mapping in settings.ImportMappings.Where(m => m.Field != "ConnectionType" && m.Field != "Group"))
                {
                    this.SetField(connection, mapping.Field, Value(mapping.MappingField));
                }

                var group = Field("Group");
                // When forced, or when the row names no folder, the settings' folder is joined
                // with the row's.
                if (settings.ForceUseGroup || string.IsNullOrEmpty(group))
                {
                    group = RemoteDesktopManager.Managers.GroupConnectionManager.ConcatGroups(settings.Group, group);
                }

                connection.Group = group ?? string.Empty;
                connections.Add(connection);
            }

            return new CsvImportResult { Connections = connections.ToArray() };
        }

        private void SetField(Connection connection, string field, string value)
        {
            switch (field)
            {
                case "Name": connection.Name = value; break;
                case "Host": connection.Host = value; break;
                // A port that does not parse as a number is set as 0.
                case "Port": this.context.SetHostPort(connection, int.TryParse(value, out var port) ? port : 0); break;
                case "UserName": connection.HostUserName = value; break;
                case "Password": connection.HostPassword = value; break;
                case "Domain": connection.HostDomain = value; break;
                case "Description": connection.Description = value; break;
                case "Url": connection.HostUrl = value; break;
                case "ConnectionSubType": this.context.SetConnectionSubType(connection, value); break;
                default:
                    // Any other field is read as Container.Property, split at the last dot:
                    // "RDP.DesktopWidth" gives container RDP and property DesktopWidth. With no
                    // dot, the container is empty and the whole field is the property.
                    var dot = field.LastIndexOf('.');
                    if (!this.context.SetPropertyDirect(connection, dot < 0 ? string.Empty : field.Substring(0, dot), field.Substring(dot + 1), value))
                    {
                        this.context.LogDebug($"CSV import: the entry has no field {field}");
                    }

                    break;
            }
        }
    }
}
