/*
 * Imports connections from a comma-separated file with a header row and returns them as
 * synchronization results. CreateConnections expands environment variables in the configured path
 * and passes it to ImportFromCsv. That method runs the CSV import service with column mappings
 * built from the header and stamps each imported connection with the sync connection's ID. Group
 * connections are then added for group paths that do not exist yet. Import failures are logged
 * and, unless the sync is silent, shown; apart from NotImplementedException they yield fewer or no
 * connections rather than an exception.
 */
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.Importers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public class CsvSynchronizer : SynchronizerBase
    {
        public CsvSynchronizer(ISynchronizerExecutionContext context)
            : base(context, SyncConnectionType.CSV)
        {
        }

        public override SyncField[] FieldsToSynchronize => [];

        public override (Connection[], bool) CreateConnections(Connection syncConnection)
        {
            if (syncConnection is null)
            {
                return ([], false);
            }

            // Progress uses fixed values, not a count of entries.
            this.Context?.ShowProgress("Fetching entries...", 0, 100);
            LogDebug(nameof(CreateConnections), "Creating connections");

            var result = new List<Connection>();

            this.ImportFromCsv(this.Context?.ExpandEnvironmentVariables(syncConnection.Sync.FileName) ?? string.Empty, syncConnection, result);

            if (!syncConnection.Sync.CreateVirtualGroups || !(this.Context?.AllowVirtualGroups ?? false))
            {
                result.AddRange(CreatePhysicalGroupConnections(syncConnection, result));
            }

            this.Context?.HideProgress();

            return (result.ToArray(), false);
        }

        /// <summary>
        /// For each group path of each imported connection, walks its levels cumulatively, so
        /// "Servers\Prod" checks "Servers" and then "Servers\Prod". A level is skipped when the
        /// context already has that group or the imported list has a group connection at that path.
        /// Otherwise a default group named after the level is created. New groups go into result,
        /// which the lookups above never search, so the Group and Name check keeps two connections
        /// sharing a path from creating the same group twice.
        /// </summary>
        public override List<Connection> CreatePhysicalGroupConnections(Connection syncConnection, List<Connection> connections)
        {
            if (this.Context is null || syncConnection is null)
            {
                return [];
            }

            var result = new List<Connection>();

            foreach (var connection in connections)
            {
                foreach (var group in connection.Groups)
                {
                    var groupPath = string.Empty;
                    foreach (var subGroup in this.Context?.SplitGroupPath(group) ?? [])
                    {
                        groupPath = string.IsNullOrEmpty(groupPath) ? subGroup : groupPath + "\\" + subGroup;

                        var existingGroupConnection = this.Context?.FindConnectionGroup(groupPath);

                        existingGroupConnection ??= connections.FirstOrDefault(c =>
                        {
                            if (c.ConnectionType != ConnectionType.Group)
                            {
                                return false;
                            }

                            if (groupPath != c.Group)
                            {
                                return false;
                            }

                            return true;
                        });

                        if (existingGroupConnection is null)
                        {
                            var newGroupConnection = this.Context?.CreateDefaultTypeTemplate(GroupConnectionType.Normal, groupPath);
                            if (newGroupConnection != null)
                            {
                                newGroupConnection.Name = subGroup;

                                if (!result.Any(c => c.Group == newGroupConnection.Group && c.Name == newGroupConnection.Name))
                                {
                                    result.Add(newGroupConnection);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mappings are read from the file while the settings are built, inside the try, so a
        /// missing or unreadable file ends in the general catch. A set TemplateID must parse as a
        /// GUID, otherwise that same catch handles the failure. Only NotImplementedException
        /// escapes to the caller.
        /// </summary>
        public void ImportFromCsv(string fileName, Connection connection, List<Connection> connections)
        {
            try
            {
                var settings = new CsvImportSettings()
                {
                    CsvFilePath = fileName,
                    Delimiter = ",",
                    IsUsingFilePath = true,
                    HasHeader = true,
                    Group = connection.Sync.DestinationGroup,
                    ForceUseGroup = true,
                    ImportMappings = GetImportMappings(fileName),
                };

                if (!string.IsNullOrEmpty(connection.Sync.TemplateID))
                {
                    settings.TemplateId = Guid.Parse(connection.Sync.TemplateID);
                    settings.ConnectionType = GenericCsvImportMode.UseTemplate;
                }
                else
                {
                    settings.ConnectionType = default;
                }

                var importService = new CsvImportService(this.Context);
                var result = importService.Import(settings);

                var errorMessage = result.ErrorMessage ?? string.Empty;

                if (string.IsNullOrEmpty(errorMessage))
                {
                    foreach (var c in result.Connections)
                    {
                        // The creation source ties each imported connection to this sync
                        // connection.
                        c.CreationSource = connection.IDString;
                        connections.Add(c);
                    }
                }
                else if (!string.IsNullOrEmpty(errorMessage))
                {
                    this.Context?.LogSilentError(errorMessage);

                    if (!connection.Sync.IsSilent)
                    {
                        this.Context?.ShowErrorMessage(errorMessage);
                    }
                }
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                this.Context?.LogSilentError(ex);

                if (!connection.Sync.IsSilent)
                {
                    this.Context?.ShowErrorMessage(MsgResources.AnUnexpectedErrorHasOccuredPleaseCheckTheExecutionLog);
                }
            }
        }

        /// <summary>
        /// Only checks that a file name is set; a missing file shows up later inside ImportFromCsv.
        /// </summary>
        public override bool ValidatePreSyncParameters(Connection connection)
        {
            return !string.IsNullOrEmpty(connection.Sync.FileName);
        }

        /// <summary>
        /// Reads only the header row, using the current culture and a comma delimiter; Read must
        /// come before ReadHeader. It generates mappings from the header and wraps every mapping
        /// field in $ signs.
        /// </summary>
        private static CsvImportMapping[] GetImportMappings(string filename)
        {
            using TextReader fileReader = new StreamReader(filename);
            var csvConfiguration = new CsvHelper.Configuration.CsvConfiguration(Thread.CurrentThread.CurrentCulture) { Delimiter = ",", };
            using var csv = new CsvHelper.CsvReader(fileReader, csvConfiguration, leaveOpen: false);
            csv.Read();
            csv.ReadHeader();

            // "Host" and "$Host" both become "$Host$", while "$Host$" and empty strings are
            // returned unchanged.
            static string EnsureVariableQuoted(string field)
            {
                if (string.IsNullOrEmpty(field) || field.StartsWith('$') && field.EndsWith('$'))
                {
                    return field;
                }

                if (!field.StartsWith('$'))
                {
                    field = "$" + field;
                }

                if (!field.EndsWith('$'))
                {
                    field += "$";
                }

                return field;
            }

            var mapping = GenericLoginCsvImporter.GenerateMapping(csv.HeaderRecord!, true);

            foreach (var m in mapping)
            {
                m.MappingField = EnsureVariableQuoted(m.MappingField);
            }

            return mapping.ToArray();
        }
    }
}
