/*
 * Gives callers an IImportExportService that hands each import and export request to the static
 * ImportExportManager with its arguments, adding no logic of its own. The calls fall into groups:
 * building or writing RDP content, reading and importing RDM files, exporting connections to CSV,
 * HTML, XML or RDM, and moving data source definitions in and out of files. The RDMExport overload
 * of ImportFromRDMFile accepts the result of DeserializeRDMFile, so a file can be read once and
 * then imported.
 */
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ImportExportService : IImportExportService
    {
        public string ServiceName => "ImportExportService";

        /// <summary>
        /// applyRDMDefaultOptions and the optional preserveRemoteAppFormat, false by default, are
        /// forwarded as given; the returned Connection is the manager's.
        /// </summary>
        public Connection BuildRDPConnection(ConnectionEngine engine, string rdpContent, bool applyRDMDefaultOptions, bool preserveRemoteAppFormat = false)
        {
            return ImportExportManager.BuildRDPConnection(engine, rdpContent, applyRDMDefaultOptions, preserveRemoteAppFormat);
        }

        public RDMExport DeserializeRDMFile(string fileName, string masterkey)
        {
            return ImportExportManager.DeserializeRDMFile(fileName, masterkey);
        }

        public string ExistList(string computer, string ip)
        {
            return ImportExportManager.ExistList(computer, ip);
        }

        /// <summary>
        /// resolveVariable defaults to false; createZip and password are passed as given, and how
        /// they combine is decided by the manager.
        /// </summary>
        public void ExportConnectionToCsvFile(ConnectionEngine engine, IEnumerable<Connection> connections, string fileName, bool createZip, string password, bool resolveVariable = false)
        {
            ImportExportManager.ExportConnectionToCsvFile(engine, connections, fileName, createZip, password, resolveVariable);
        }

        /// <summary>
        /// isIncludeCreationMetadata and createZip are passed by name, so the call binds to the
        /// right manager parameters whatever their position; createZip defaults to false here.
        /// </summary>
        public void ExportConnectionToHtmlFile(ConnectionEngine engine, Connection[] connections, string fileName, string password, bool isIncludeCreationMetadata, bool createZip = false)
        {
            ImportExportManager.ExportConnectionToHtmlFile(engine, connections, fileName, password, isIncludeCreationMetadata: isIncludeCreationMetadata, createZip: createZip);
        }

        public void ExportConnectionToXmlFile(ConnectionEngine engine, Connection[] connections, string fileName, string password)
        {
            ImportExportManager.ExportConnectionToXmlFile(engine, connections, fileName, password);
        }

        public bool ExportDataSource(string fileName, BaseConnectionDataSource dataSource)
        {
            return ImportExportManager.ExportDataSource(fileName, dataSource);
        }

        public void ExportToCsvFile(ConnectionEngine engine, string fileName, Connection[] connections, bool includeDetails)
        {
            ImportExportManager.ExportToCsvFile(engine, fileName, connections, includeDetails);
        }

        /// <summary>
        /// showWaitProgress defaults to true, so omitting it forwards true to the manager.
        /// </summary>
        public string ExportToRDMString(ConnectionEngine engine, Connection[] connections, ConnectionExportSettings connectionExportSettings, bool showWaitProgress = true)
        {
            return ImportExportManager.ExportToRDMString(engine, connections, connectionExportSettings, showWaitProgress);
        }

        public void ExportToRDMFile(ConnectionEngine engine, string fileName, Connection[] connections, ConnectionExportSettings settings)
        {
            ImportExportManager.ExportToRDMFile(engine, fileName, connections, settings);
        }

        public void ExportToRDPFile(ConnectionEngine engine, Connection connection, string fileName, OpenConnectionMode openConnectionMode)
        {
            ImportExportManager.ExportToRDPFile(engine, connection, fileName, openConnectionMode);
        }

        public Connection GetVPNConnectionFromRDMFile(string fileName)
        {
            return ImportExportManager.GetVPNConnectionFromRDMFile(fileName);
        }

        public BaseConnectionDataSource[] ImportDataSource(string fileName)
        {
            return ImportExportManager.ImportDataSource(fileName);
        }

        /// <summary>
        /// Adds null as the manager's last argument, which this overload does not expose;
        /// parameters itself is optional and null by default.
        /// </summary>
        public ImportResult ImportFromRDMFile(ConnectionEngine engine, string currentGroup, string fileName, ImportParameter parameters = null)
        {
            return ImportExportManager.ImportFromRDMFile(engine, currentGroup, fileName, parameters, null);
        }

        /// <summary>
        /// Takes an RDMExport already in hand, such as one from DeserializeRDMFile;
        /// callBeforeImportFromFile defaults to true and is forwarded.
        /// </summary>
        public ImportResult ImportFromRDMFile(ConnectionEngine engine, string currentGroup, RDMExport export, bool callBeforeImportFromFile = true, ImportParameter parameters = null)
        {
            return ImportExportManager.ImportFromRDMFile(engine, currentGroup, export, callBeforeImportFromFile, parameters);
        }

        public bool ImportFromRDPBytes(Connection connection, byte[] bytes)
        {
            return ImportExportManager.ImportFromRDPBytes(connection, bytes);
        }

        public void ImportOrLinkFiles(ConnectionEngine engine, IEnumerable<string> fileNames, bool silent, string currentGroup)
        {
            ImportExportManager.ImportOrLinkFiles(engine, fileNames, currentGroup);
        }

        /// <summary>
        /// masterkey is optional here and forwarded as null when omitted, unlike
        /// DeserializeRDMFile, where the caller must supply it.
        /// </summary>
        public Connection[] ReadConnectionsFromRDMFile(string fileName, string masterkey = null)
        {
            return ImportExportManager.ReadConnectionsFromRDMFile(fileName, masterkey);
        }

        /// <summary>
        /// Returns the manager's string result for the content and master key; the key is neither
        /// checked nor kept here.
        /// </summary>
        public string Unprotect(string content, string masterKey)
        {
            return ImportExportManager.Unprotect(content, masterKey);
        }

        public string WriteToRDP(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            return ImportExportManager.WriteToRDP(engine, connection, openConnectionMode);
        }
    }
}
