using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The local data source: its entries are kept in one XML file.
    /// </summary>
    public class XmlConnectionDataSource : BaseConnectionDataSource
    {
        public const string DEFAULT_FILE_NAME = "Connections.xml";

        public string FileName { get; set; }

        public Connection[] LoadConnections()
        {
            if (!File.Exists(FileName))
                return Array.Empty<Connection>();

            return (Connection[])SerializationManager.LoadObjectFromFile(FileName, typeof(Connection[]));
        }

        /// <summary>
        /// Writes the entries into the file: each one replaces the entry of its ID there, or is added.
        /// </summary>
        public override void SaveConnections(ConnectionEngine engine, Connection[] connections)
        {
            var saved = new System.Collections.Generic.List<Connection>(LoadConnections());
            foreach (var connection in connections)
            {
                saved.RemoveAll(c => c.ID == connection.ID);
                saved.Add(connection);
            }

            SerializationManager.SaveObjectToFile(FileName, saved.ToArray());
        }

        /// <summary>
        /// Takes the entries out of the file.
        /// </summary>
        public override void DeleteConnections(ConnectionEngine engine, Connection[] connections)
        {
            var saved = new System.Collections.Generic.List<Connection>(LoadConnections());
            saved.RemoveAll(c => connections.Any(d => d.ID == c.ID));
            SerializationManager.SaveObjectToFile(FileName, saved.ToArray());
        }

        /// <summary>
        /// A new local data source is named "Local" and keeps its file in the app's data source folder.
        /// </summary>
        public override void SetDefaultSettings()
        {
            Name = "Local";
            FileName = Path.Combine(FileManager.DataSourceDefaultDirectory, DEFAULT_FILE_NAME);
        }

        public override DataSourceType DataSourceType => DataSourceType.XML;

        public override string GetErrorMessageInformation()
        {
            return "File: " + FileName;
        }
    }
}
