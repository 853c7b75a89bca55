/*
 * Moves entries between the engine and files in several formats. RDP content is parsed line by
 * line into host, user name and domain, and only those three settings are written back. RDM
 * exports serialize the Clone results of the entries, optionally with each entry's credential
 * entry and without passwords, and can replace them with one encrypted string under a master key.
 * Reading an RDM file reverses this: DeserializeRDMFile decrypts protected content, and
 * ImportFromRDMFile gives a new ID to any entry that clashes with the engine before AddToGroup
 * places it under the current folder. CSV and HTML exports go through WriteExport, which writes
 * plain text or a zip with a single entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using CsvHelper;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Imports and exports entries: RDP files, RDM files (the entries as XML, encrypted under a master key when one is
    /// given), CSV, HTML and XML files, and a data source's settings.
    /// </summary>
    public static class ImportExportManager
    {
        /// <summary>
        /// Every encrypt and decrypt call in this class passes this count, so RDM and XML files
        /// written here are read back with the same value.
        /// </summary>
        private const int MasterKeyIterations = 10_000;

        // An RDP file's settings that an entry keeps: "name:type:value" lines.
        private const string RdpFullAddress = "full address";
        private const string RdpUserName = "username";
        private const string RdpDomain = "domain";

        /// <summary>
        /// Returns null when the content has no non-empty full address; otherwise the entry is
        /// named after its full host, so "full address:s:srv:3390" gives an entry named "srv:3390".
        /// </summary>
        public static Connection BuildRDPConnection(ConnectionEngine engine, string rdpContent, bool applyRDMDefaultOptions, bool preserveRemoteAppFormat = false)
        {
            var connection = new Connection { ConnectionType = ConnectionType.RDPConfigured };
            if (!ReadRDP(connection, rdpContent))
            {
                return null;
            }

            connection.Name = connection.HostFull;
            return connection;
        }

        public static bool ImportFromRDPBytes(Connection connection, byte[] bytes)
        {
            // The reader looks for a byte order mark, so a file written by ExportToRDPFile in
            // UTF-16 is read correctly; without a mark the bytes are read as UTF-8.
            using var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true);
            return ReadRDP(connection, reader.ReadToEnd());
        }

        public static bool ImportFromRDPFile(Connection connection, string fileName)
        {
            // The name is set only after a successful read; on failure the entry may still hold a
            // user name or domain that ReadRDP wrote.
            if (!ImportFromRDPBytes(connection, File.ReadAllBytes(fileName)))
            {
                return false;
            }

            connection.Name = Path.GetFileNameWithoutExtension(fileName);
            return true;
        }

        public static string WriteToRDP(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            var rdp = new StringBuilder();
            // Each setting becomes a string-typed "name:s:value" line ending in CRLF, and empty
            // values are left out: host "srv", no user and domain "corp" give "full
            // address:s:srv\r\ndomain:s:corp\r\n".
            foreach (var (name, value) in new[] { (RdpFullAddress, connection.HostFull), (RdpUserName, connection.HostUserName), (RdpDomain, connection.HostDomain) })
            {
                if (!string.IsNullOrEmpty(value))
                {
                    rdp.Append(name).Append(":s:").Append(value).Append("\r\n");
                }
            }

            return rdp.ToString();
        }

        public static void ExportToRDPFile(ConnectionEngine engine, Connection connection, string fileName, OpenConnectionMode openConnectionMode)
        {
            // Encoding.Unicode writes UTF-16 with a byte order mark, which ImportFromRDPBytes
            // detects on the way back.
            File.WriteAllText(fileName, WriteToRDP(engine, connection, openConnectionMode), Encoding.Unicode);
        }

        public static string ExportToRDMString(ConnectionEngine engine, Connection[] connections, ConnectionExportSettings connectionExportSettings, bool showWaitProgress = true)
        {
            var exported = new List<Connection>();
            foreach (Connection connection in connections)
            {
                exported.Add(connection);
                // With IncludeRelated, an entry's credential entry is looked up by its ID and
                // added right after it, once only; an entry that is already among the selected
                // ones is added in its own turn instead.
                Connection credential = connectionExportSettings.IncludeRelated && !string.IsNullOrEmpty(connection.CredentialConnectionID) ? engine.FindConnection(connection.CredentialConnectionID) : null;
                if (credential != null && !exported.Contains(credential) && !connections.Contains(credential))
                {
                    exported.Add(credential);
                }
            }

            Connection[] copies = exported.Select(c => c.Clone(false)).ToArray();
            if (!connectionExportSettings.IncludeCredentials)
            {
                foreach (Connection copy in copies)
                {
                    copy.HostPassword = null;
                }
            }

            var export = new RDMExport { Connections = copies };
            if (connectionExportSettings.MasterKey != null)
            {
                // NetworkCredential's Password property gives the master key as a plain string for
                // the encryption call.
                string masterKey = new NetworkCredential(string.Empty, connectionExportSettings.MasterKey).Password;
                // With a master key the export is rebuilt: the entries are serialized alone,
                // encrypted to Base64 and stored only in ProtectedConnections, so the written file
                // carries no readable entries.
                export = new RDMExport { ProtectedConnections = Managed.EncryptWithPasswordAsBase64String(SerializationManager.SaveObjectToString(copies), masterKey, MasterKeyIterations, null) };
            }

            return SerializationManager.SaveObjectToString(export);
        }

        public static void ExportToRDMFile(ConnectionEngine engine, string fileName, Connection[] connections, ConnectionExportSettings settings, bool showWaitProgress = true)
        {
            File.WriteAllText(fileName, ExportToRDMString(engine, connections, settings, showWaitProgress));
        }

        /// <summary>
        /// Reads an RDM file; its protected entries are decrypted under the master key (null when the key is not its own).
        /// </summary>
        public static RDMExport DeserializeRDMFile(string fileName, string masterkey)
        {
            // A file with no protected content is returned as it was read, with its entries as
            // serialized.
            var export = (RDMExport)SerializationManager.LoadObjectFromFile(fileName, typeof(RDMExport));
            if (export == null || string.IsNullOrEmpty(export.ProtectedConnections))
            {
                return export;
            }

            try
            {
                // A key that is not the file's own gives no content, or content that is not the entries.
                export.Connections = SerializationManager.LoadObjectFromString<Connection[]>(Unprotect(export.ProtectedConnections, masterkey ?? string.Empty) ?? string.Empty);
            }
            catch (InvalidOperationException e)
            {
                // Only InvalidOperationException is caught here; after the message, null makes the
                // callers import nothing: ReadConnectionsFromRDMFile then gives an empty array and
                // ImportFromRDMFile an empty result.
                LogManager.LogDebug(e);
                UIService.ShowErrorMessage("The master key of the file " + Path.GetFileName(fileName) + " is not valid.");
                return null;
            }

            // Clearing the encrypted text leaves the export holding only the decrypted entries.
            export.ProtectedConnections = null;
            return export;
        }

        public static string Unprotect(string content, string masterKey)
        {
            try
            {
                // A DaldevelCryptoException becomes null, which DeserializeRDMFile turns into an
                // empty string before deserializing.
                return Managed.DecryptWithPasswordAsUtf8String(content, masterKey, MasterKeyIterations, null);
            }
            catch (DaldevelCryptoException e)
            {
                LogManager.LogDebug(e);
                return null;
            }
        }

        public static Connection[] ReadConnectionsFromRDMFile(string fileName, string masterkey = null)
        {
            return DeserializeRDMFile(fileName, masterkey)?.Connections ?? Array.Empty<Connection>();
        }

        public static Connection GetVPNConnectionFromRDMFile(string fileName)
        {
            // No master key is passed, so this gives the first entry of an unprotected file, or
            // null when the file yields none.
            return ReadConnectionsFromRDMFile(fileName).FirstOrDefault();
        }

        public static ImportResult ImportFromRDMFile(ConnectionEngine engine, string currentGroup, string fileName, ImportParameter parameters, string masterKey)
        {
            RDMExport export = DeserializeRDMFile(fileName, masterKey);
            return export == null ? new ImportResult() : ImportFromRDMFile(engine, currentGroup, export, true, parameters);
        }

        /// <summary>
        /// Adds the entries of the export to the engine, under the current folder; an entry whose ID the engine has gets a new one.
        /// </summary>
        public static ImportResult ImportFromRDMFile(ConnectionEngine engine, string currentGroup, RDMExport export, bool callBeforeImportFromFile = true, ImportParameter parameters = null)
        {
            var result = new ImportResult();
            foreach (Connection connection in export.Connections ?? Array.Empty<Connection>())
            {
                // The check runs after each earlier entry was added, so two entries of the same
                // file that share an ID end up with different IDs: the first keeps it, the second
                // gets a new one.
                if (engine.FindConnection(connection.ID.ToString()) != null)
                {
                    connection.ID = Guid.NewGuid();
                }

                // AddToGroup adds each entry to the engine as soon as it is placed, before the
                // next entry's ID check.
                AddToGroup(engine, connection, currentGroup);
                result.Connections.Add(connection);
            }

            return result;
        }

        /// <summary>
        /// Adds an entry for each file: an RDP file becomes an RDP session, an RDM file adds its entries, any other file a
        /// document entry linked to it.
        /// </summary>
        public static void ImportOrLinkFiles(ConnectionEngine engine, IEnumerable<string> fileNames, string currentGroup)
        {
            foreach (string fileName in fileNames)
            {
                // The extension is compared in lower case, so ".RDP" counts as RDP; a file without
                // an extension falls to the document case.
                switch (Path.GetExtension(fileName).ToLowerInvariant())
                {
                    case ".rdp":
                        var session = new Connection { ConnectionType = ConnectionType.RDPConfigured };
                        // An RDP file with no full address adds nothing.
                        if (ImportFromRDPFile(session, fileName))
                        {
                            AddToGroup(engine, session, currentGroup);
                        }

                        break;
                    case ".rdm":
                        // No master key is passed, so a protected file is decrypted with an empty
                        // key.
                        ImportFromRDMFile(engine, currentGroup, fileName, null, null);
                        break;
                    default:
                        var document = new Connection { ConnectionType = ConnectionType.Document, Name = Path.GetFileNameWithoutExtension(fileName) };
                        document.Document.DocumentDataMode = DocumentDataMode.Filename;
                        document.Document.DocumentType = DocumentTypeManager.GetDocumentTypeFromExtension(fileName);
                        document.Document.Filename = fileName;
                        AddToGroup(engine, document, currentGroup);
                        break;
                }
            }
        }

        /// <summary>
        /// The names of the current engine's entries on the computer or at the address; empty when there is none.
        /// </summary>
        public static string ExistList(string computer, string ip)
        {
            // Hosts match the computer name case-insensitively and the address exactly; entries
            // with an empty host never match, so empty arguments cannot match them. With no
            // current engine the list is null and the result is an empty string.
            var names = EngineCurrencyManager.CurrentEngine?.Connections
                .Where(c => !string.IsNullOrEmpty(c.Host) && (string.Equals(c.Host, computer, StringComparison.OrdinalIgnoreCase) || c.Host == ip))
                .Select(c => c.Name);
            return string.Join(", ", names ?? Enumerable.Empty<string>());
        }

        /// <summary>
        /// Writes the entries with their credentials to a CSV file (a zip holding it, under the password when one is given).
        /// </summary>
        public static void ExportConnectionToCsvFile(ConnectionEngine engine, IEnumerable<Connection> connections, string fileName, bool createZip, string password, bool resolveVariable = false)
        {
            // The Password column holds HostPassword as it stands in the entry.
            string[] columns = { "Name", "Host", "ConnectionType", "Group", "UserName", "Domain", "Password", "Description" };
            // With resolveVariable each value of the row is expanded through VariableManager, the
            // password included.
            string csv = ToCsv(columns, connections.Select(c => new[] { c.Name, c.Host, c.ConnectionType.ToString(), c.Group, c.HostUserName, c.HostDomain, c.HostPassword, c.Description }
                .Select(value => resolveVariable ? VariableManager.ExpandVariables(engine, value) : value).ToArray()));
            WriteExport(fileName, csv, ".csv", createZip, password);
        }

        /// <summary>
        /// Writes the list of the entries to a CSV file; the details add their user, domain and description.
        /// </summary>
        public static void ExportToCsvFile(ConnectionEngine engine, string fileName, Connection[] connections, bool includeDetails)
        {
            string[] columns = { "Name", "Host", "ConnectionType", "Group", "UserName", "Domain", "Description" };
            // Without details only the first four columns are kept: Name, Host, ConnectionType and
            // Group; the header and every row are cut with the same count so they stay aligned.
            int count = includeDetails ? columns.Length : 4;
            File.WriteAllText(fileName, ToCsv(columns.Take(count).ToArray(), connections.Select(c => new[] { c.Name, c.Host, c.ConnectionType.ToString(), c.Group, c.HostUserName, c.HostDomain, c.Description }.Take(count).ToArray())));
        }

        public static void ExportConnectionToHtmlFile(ConnectionEngine engine, Connection[] connections, string fileName, string password, bool isIncludeCreationMetadata, bool createZip = false)
        {
            var parameters = new HtmlExportParameters { Password = password, IsIncludeCreationMetadata = isIncludeCreationMetadata };
            string html = HtmlExportService.Export(engine, connections.ToList(), Path.GetFileNameWithoutExtension(fileName), parameters);
            WriteExport(fileName, html, ".html", createZip, password);
        }

        /// <summary>
        /// Writes the entries as XML, encrypted under the password when one is given.
        /// </summary>
        public static void ExportConnectionToXmlFile(ConnectionEngine engine, Connection[] connections, string fileName, string password)
        {
            string xml = SerializationManager.SaveObjectToString(connections);
            // An empty or null password writes the XML as is; any other is used to encrypt it to
            // Base64.
            File.WriteAllText(fileName, string.IsNullOrEmpty(password) ? xml : Managed.EncryptWithPasswordAsBase64String(xml, password, MasterKeyIterations, null));
        }

        public static bool ExportDataSource(string fileName, BaseConnectionDataSource dataSource)
        {
            try
            {
                var exporter = new DataSourceExporter();
                exporter.DataSourceList.Add(dataSource);
                SerializationManager.SaveObjectToFile(fileName, exporter);
                return true;
            }
            catch (Exception e)
            {
                // Any failure is logged without showing it, and false tells the caller nothing was
                // written.
                LogManager.LogSilentError(e);
                return false;
            }
        }

        public static BaseConnectionDataSource[] ImportDataSource(string fileName)
        {
            // A file that deserializes to null gives an empty array.
            return ((DataSourceExporter)SerializationManager.LoadObjectFromFile(fileName, typeof(DataSourceExporter)))?.DataSources ?? Array.Empty<BaseConnectionDataSource>();
        }

        private static bool ReadRDP(Connection connection, string rdpContent)
        {
            bool hasHost = false;
            // Splitting on '\n' and trimming '\r' below reads both CRLF and LF files.
            foreach (string line in (rdpContent ?? string.Empty).Split('\n'))
            {
                // Splitting into at most three parts keeps colons in the value: "full
                // address:s:srv:3390" gives "full address", "s" and "srv:3390". Lines with fewer
                // than two colons are skipped.
                string[] parts = line.TrimEnd('\r').Split(':', 3);
                if (parts.Length < 3)
                {
                    continue;
                }

                // Names are compared in lower case and the type letter is ignored; a later full
                // address line overwrites an earlier one, and an empty one clears hasHost again.
                switch (parts[0].ToLowerInvariant())
                {
                    case RdpFullAddress:
                        connection.HostFull = parts[2];
                        hasHost = parts[2].Length > 0;
                        break;
                    case RdpUserName:
                        connection.HostUserName = parts[2];
                        break;
                    case RdpDomain:
                        connection.HostDomain = parts[2];
                        break;
                }
            }

            return hasHost;
        }

        private static void AddToGroup(ConnectionEngine engine, Connection connection, string currentGroup)
        {
            // The entry's own folder path is combined with currentGroup through ConcatGroups
            // before the entry joins the engine.
            connection.Group = GroupConnectionManager.ConcatGroups(currentGroup, connection.Group);
            engine.Connections.Add(connection);
        }

        private static string ToCsv(string[] columns, IEnumerable<string[]> rows)
        {
            using var writer = new StringWriter();
            using var csv = new CsvWriter(writer, CultureInfo.InvariantCulture);
            // The header row goes first through Prepend; a null value is written as an empty
            // field, and CsvWriter quotes fields that need it.
            foreach (string[] row in rows.Prepend(columns))
            {
                foreach (string value in row)
                {
                    csv.WriteField(value ?? string.Empty);
                }

                csv.NextRecord();
            }

            // Flushing before reading the StringWriter makes sure the last record is in its text.
            csv.Flush();
            return writer.ToString();
        }

        private static void WriteExport(string fileName, string content, string extension, bool createZip, string password)
        {
            if (!createZip)
            {
                File.WriteAllText(fileName, content);
                return;
            }

            // The zip holds one entry named after the target file with the format's extension, so
            // "export.zip" gets "export.csv", and it is saved under fileName itself.
            using var zip = new Ionic.Zip.ZipFile();
            if (!string.IsNullOrEmpty(password))
            {
                // The password is set only when one is given; otherwise the zip is left without
                // one.
                zip.Password = password;
            }

            zip.AddEntry(Path.GetFileNameWithoutExtension(fileName) + extension, Encoding.UTF8.GetBytes(content));
            zip.Save(fileName);
        }
    }
}
