/*
 * Turns a Bitwarden CSV export into connections. Import reads the header to tell a shared export
 * (first column "collections") from a personal one (folder-based). It asks GetMapping for the
 * matching column names, then walks each row, building a secure note for "note" rows and a login
 * of the caller's connection type for "login" rows. Incomplete rows are counted in SkipCount and
 * per-row exceptions in ErrorCount, so neither stops the import. The local SetGroup, GetGroup,
 * AffectCustomFields and ExtractOTPFromString fill in group placement, custom fields and the OTP
 * secret for each entry.
 */
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public sealed class BitwardenCsvImporter : CsvPasswordImporter
    {
        public BitwardenCsvImporter(ICsvPasswordImporterExecutionContext context) : base(context)
        {
        }

        /// <summary>
        /// A null csv yields an empty array silently, while a csv with no rows shows an error
        /// message first. The result can hold more entries than there were rows, because SetGroup
        /// adds a clone for each extra group.
        /// </summary>
        public Connection[] Import(Csv? csv, ConnectionType connectionType, string? baseGroup)
        {
            if (csv == null)
            {
                return Array.Empty<Connection>();
            }

            if (csv.Rows.Length == 0)
            {
                context.ShowErrorMessage(string.Format(MsgResources.UnableToLoadTheData));
                return Array.Empty<Connection>();
            }

            string[]? csvHeader = null;
            bool isSharedCsv = false;
            // A shared export is recognised only by its first header column being "collections"
            // (any case); without a header, GetMapping falls back to the folder mapping.
            if (csv.Header != null && csv.Header.Length > 0)
            {
                csvHeader = csv.Header;
                isSharedCsv = csvHeader[0].Equals("collections", StringComparison.OrdinalIgnoreCase);
            }

            var mapping = GetMapping(csvHeader);
            var result = new List<Connection>();

            // Places a connection in the first comma-separated group from the mapped group column,
            // under baseGroup, and adds one clone per further group straight to result. Because
            // the caller adds the original afterwards, the clones come first: groups "Work,Home"
            // with baseGroup "Import" put the clone in Import combined with Home, ahead of the
            // original in Import combined with Work.
            void SetGroup(CsvRow csvRow, Connection connection)
            {
                var groups = GetGroup(csvRow, csv.Header, mapping.GroupFieldName, string.Empty).Split(Separators.COMMA);

                connection.Group = ArrayUtils.IsNullOrEmpty(groups) ? baseGroup ?? string.Empty : FileUtils.Combine(baseGroup ?? string.Empty, groups[0]);

                if (groups.Length > 1)
                {
                    foreach (var group in groups[1..])
                    {
                        var newConnection = connection.Clone(false, false);
                        newConnection.Group = FileUtils.Combine(baseGroup ?? string.Empty, group);
                        result.Add(newConnection);
                    }
                }
            }

            // rowIndex is incremented before any work, so it is 1-based for the error log and for
            // the fallback note name.
            var rowIndex = 0;
            foreach (var row in csv.Rows)
            {
                rowIndex++;
                try
                {
                    var csvRow = TransformCsvFormat(row);
                    // Rows with fewer values than the header has columns are counted as skipped
                    // and not built.
                    if (csvRow.Values.Length < csv.Header!.Length)
                    {
                        SkipCount++;
                        continue;
                    }

                    var customFields = GetData(csvRow, csv.Header, mapping.CustomFieldsFieldName);
                    // The item type is read from the raw row, not the transformed one, at column 1
                    // in a shared export and column 2 otherwise. Any type other than "note" or
                    // "login" matches no case, so the row is dropped without being counted.
                    var type = isSharedCsv ? row.Values[1] : row.Values[2];

                    switch (type)
                    {
                        case "note":

                            var noteConnection = context.CreateConnectionInstance(ConnectionType.Note);
                            // If no instance can be created, the row is left out without touching
                            // SkipCount.
                            if (noteConnection == null)
                            {
                                continue;
                            }

                            noteConnection.Name = GetData(csvRow, csv.Header, mapping.NameFieldName);
                            noteConnection.ConnectionType = ConnectionType.Note;
                            noteConnection.DataEntry.ConnectionTypes.Add(new DataEntryConnectionTypeInfo(DataEntryConnectionType.WebBrowserUrl, string.Empty));
                            noteConnection.DataEntry.SecureNoteType = SecureNoteType.MarkDown;
                            // The notes column becomes the note body, flagged as Markdown.
                            noteConnection.DataEntry.SecureNoteRtf = GetData(csvRow, csv.Header, mapping.DescriptionFieldName);

                            if (!string.IsNullOrEmpty(customFields))
                            {
                                // The custom fields cell holds one name:value pair per line and is
                                // split on the line-break separators.
                                var customFieldValues = customFields.Split(Separators.CrLFCrAndLf);
                                AffectCustomFields(noteConnection, customFieldValues);
                            }

                            noteConnection.OpenEmbedded = true;

                            // A note with neither name nor body is skipped. One with a body but no
                            // name is named with the secure-notes label plus rowIndex + 1, so the
                            // third data row (rowIndex 3) gets the number 4.
                            if (string.IsNullOrEmpty(noteConnection.Name) && string.IsNullOrEmpty(noteConnection.DataEntry.SecureNoteRtf))
                            {
                                SkipCount++;
                                continue;
                            }
                            else if (string.IsNullOrEmpty(noteConnection.Name))
                            {
                                noteConnection.Name = UIResources.lblSecureNotes + " " + (rowIndex + 1);
                            }

                            SetGroup(csvRow, noteConnection);
                            result.Add(noteConnection);
                            break;
                        case "login":

                            var connection = context.CreateConnectionInstance(connectionType);
                            if (connection == null)
                            {
                                continue;
                            }

                            connection.Name = GetData(csvRow, csv.Header, mapping.NameFieldName);
                            connection.Description = GetData(csvRow, csv.Header, mapping.DescriptionFieldName);

                            connection.HostUserName = GetData(csvRow, csv.Header, mapping.UserNameFieldName);
                            connection.HostDomain = GetData(csvRow, csv.Header, mapping.DomainFieldName);
                            connection.HostPassword = GetData(csvRow, csv.Header, mapping.PasswordFieldName);

                            // Extract secret from otpauth format
                            connection.OTP.Key = ExtractOTPFromString(GetData(csvRow, csv.Header, mapping.OtpFieldName));
                            // Only a non-empty extracted secret switches the OTP source to the
                            // stored field; a missing or unparsable login_totp leaves the source
                            // mode as the new instance had it.
                            if (!string.IsNullOrEmpty(connection.OTP.Key))
                            {
                                connection.OTP.SourceMode = CredentialSourceMode.Field;
                            }

                            connection.OpenEmbedded = true;

                            if (!string.IsNullOrEmpty(customFields))
                            {
                                var customFieldValues = customFields.Split(Separators.CrLFCrAndLf);
                                AffectCustomFields(connection, customFieldValues);
                            }

                            // The URL column is read only for PasswordEchoNet. A comma-separated
                            // list puts the first URL in HostUrl and each further one in an
                            // equivalent-URL item compared by host name, while a single URL goes
                            // to WebBrowserUrl. For example, "a.com,b.com,c.com" gives HostUrl
                            // a.com and two equivalent items.
                            if (connectionType == ConnectionType.PasswordEchoNet)
                            {
                                var allUrl = GetData(csvRow, csv.Header, mapping.UrlFieldName);
                                if (allUrl.Contains(Separators.COMMA))
                                {
                                    var allSplittedUrl = allUrl.Split(Separators.COMMA);
                                    var equivalentUrlItems = new List<EquivalentUrlItem>();

                                    connection.HostUrl = allSplittedUrl[0];

                                    for (var i = 1; i < allSplittedUrl.Length; i++)
                                    {
                                        var item = new EquivalentUrlItem();
                                        item.Url = allSplittedUrl[i];
                                        item.CompareType = BrowserExtensionLinkerCompareType.HostName;
                                        equivalentUrlItems.Add(item);
                                    }

                                    connection.Web.EquivalentUrlItems = equivalentUrlItems.ToArray();
                                }
                                else
                                {
                                    connection.WebBrowserUrl = allUrl;
                                }
                            }

                            // A missing name falls back to the web browser URL for PasswordEchoNet
                            // and to the user name otherwise.
                            if (string.IsNullOrEmpty(connection.Name))
                            {
                                connection.Name = connectionType == ConnectionType.PasswordEchoNet ? connection.WebBrowserUrl : connection.HostUserName;
                            }

                            // The login is skipped only when the name, the description and every
                            // listed data-entry field are empty.
                            if (string.IsNullOrEmpty(connection.Name) && string.IsNullOrEmpty(connection.Description) && string.IsNullOrEmpty(connection.DataEntry.WebUserName) && string.IsNullOrEmpty(connection.DataEntry.WebDomain) && string.IsNullOrEmpty(connection.DataEntry.WebPassword) && string.IsNullOrEmpty(connection.DataEntry.Url))
                            {
                                SkipCount++;
                                continue;
                            }

                            SetGroup(csvRow, connection);
                            result.Add(connection);

                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in a row is counted and logged with its 1-based row number,
                    // and the loop goes on with the next row.
                    ErrorCount++;
                    context.LogSilentError(ex);
                    context.LogSilentError($"Import error at row {rowIndex}");
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Both mappings share every column except the group column: "collections" for a shared
        /// export, "folder" otherwise. The same first-column test as in Import decides which one is
        /// returned.
        /// </summary>
        protected override CsvImportMapping GetMapping(string[]? csvHeader)
        {
            if (csvHeader == null || csvHeader.IsNullOrEmpty() || !csvHeader[0].Equals("collections", StringComparison.OrdinalIgnoreCase))
            {
                return new CsvImportMapping("folder", "name", "login_uri", "login_username", "login_password", "notes", "fields", "login_totp");
            }

            return new CsvImportMapping("collections", "name", "login_uri", "login_username", "login_password", "notes", "fields", "login_totp");
        }

        private static void AffectCustomFields(Connection connection, string[] customFields)
        {
            if (connection == null || customFields == null || customFields.Length < 1)
            {
                return;
            }

            var customFieldEntities = new List<CustomFieldEntity>();

            for (int i = 0; i < customFields.Length; i++)
            {
                var allData = customFields[i].Split(':', 2);
                var customFieldName = allData[0];
                var customFieldValue = allData[1];

                switch (i)
                {
                    case 0:
                        connection.MetaInformation.CustomField1Title = customFieldName;
                        connection.MetaInformation.SetCustomField1ValueOrSensitive(customFieldValue);
                        break;
                    case 1:
                        connection.MetaInformation.CustomField2Title = customFieldName;
                        connection.MetaInformation.SetCustomField2ValueOrSensitive(customFieldValue);
                        break;
                    case 2:
                        connection.MetaInformation.CustomField3Title = customFieldName;
                        connection.MetaInformation.SetCustomField3ValueOrSensitive(customFieldValue);
                        break;
                    case 3:
                        connection.MetaInformation.CustomField4Title = customFieldName;
                        connection.MetaInformation.SetCustomField4ValueOrSensitive(customFieldValue);
                        break;
                    case 4:
                        connection.MetaInformation.CustomField5Title = customFieldName;
                        connection.MetaInformation.SetCustomField5ValueOrSensitive(customFieldValue);
                        break;
                    default:
                        var field = new CustomFieldEntity(false, customFieldName, customFieldValue, CustomFieldType.Text, string.Empty);
                        customFieldEntities.Add(field);
                        break;
                }
            }

            connection.MetaInformation.CustomFieldEntities = customFieldEntities.ToArray();
        }

        private string ExtractOTPFromString(string otpData)
        {
            try
            {
                if (string.IsNullOrEmpty(otpData) || !otpData.Contains("secret="))
                {
                    return string.Empty;
                }

                var secretString = otpData.Split(new[] { "secret=" }, StringSplitOptions.None);

                
                if (secretString.Length <= 1)
                {
                    return string.Empty;
                }

                // Extract only the secret part (up to the next & or end of string)
                return secretString[1].Contains(Separators.AMPERSANDS) ? secretString[1].Split(new[] { Separators.AMPERSANDS }, 2)[0] : secretString[1];
            }
            catch (Exception ex)
            {
                context.LogDebug(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Finds the first header column whose unquoted name equals tag, ignoring case, and returns
        /// baseGroup combined with that row's unquoted value. An empty tag or no matching column
        /// returns baseGroup alone, and a null baseGroup is treated as empty.
        /// </summary>
        private static string GetGroup(CsvRow csvRow, string[] header, string? tag, string baseGroup)
        {
            if (baseGroup == null)
            {
                baseGroup = string.Empty;
            }

            if (string.IsNullOrEmpty(tag))
            {
                return baseGroup;
            }

            for (var i = 0; i < header.Length; i++)
            {
                if (header[i].RemoveQuotes().Equals(tag, StringComparison.OrdinalIgnoreCase))
                {
                    return FileUtils.Combine(baseGroup, csvRow.Values[i].RemoveQuotes());
                }
            }
            return baseGroup;
        }
    }
}
