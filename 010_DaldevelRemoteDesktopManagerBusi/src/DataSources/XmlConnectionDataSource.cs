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

        public void SaveConnections(ConnectionEngine engine, Connection[] connections)
        {
            SerializationManager.SaveObjectToFile(FileName, connections);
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
