using System;
using System.IO;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The play lists: each kept in its own file (by name) in the app's PlayLists folder; executed, its entries open
    /// together, closed, their sessions close.
    /// </summary>
    public static class PlayListManager
    {
        private static string PlayListDirectory => Directory.CreateDirectory(Path.Combine(FileManager.ApplicationSupportDirectory, "PlayLists")).FullName;

        private static string GetFileName(string name) => Path.Combine(PlayListDirectory, name + ".xml");

        public static ConnectionPlayList[] GetPlayLists()
        {
            return Directory.GetFiles(PlayListDirectory, "*.xml").Select(f => (ConnectionPlayList)SerializationManager.LoadObjectFromFile(f, typeof(ConnectionPlayList))).OrderBy(p => p.Name, StringComparer.CurrentCultureIgnoreCase).ToArray();
        }

        public static bool SavePlayList(ConnectionPlayList playList, bool overwrite)
        {
            if (!overwrite && File.Exists(GetFileName(playList.Name)))
            {
                return false;
            }

            SerializationManager.SaveObjectToFile(GetFileName(playList.Name), playList);
            return true;
        }

        public static void DeletePlayList(string name)
        {
            File.Delete(GetFileName(name));
            if (OptionManager.Options.DefaultPlayList == name)
            {
                SetPlayListToDefault(string.Empty);
            }
        }

        /// <summary>
        /// Shows the play list's editor; without a window the default button (OK) keeps it as it is, cancelled gives none.
        /// </summary>
        public static ConnectionPlayList EditPlayList(ConnectionEngine engine, ConnectionPlayList playList)
        {
            return UIService.ShowConnectionEditor(engine, new Services.ConnectionEditorParameters()) == null ? null : playList;
        }

        /// <summary>
        /// A copy under a new ID; resetDataSourceID makes it a play list of the current data source.
        /// </summary>
        public static ConnectionPlayList ClonePlayList(ConnectionEngine engine, ConnectionPlayList playList, bool resetDataSourceID)
        {
            var clone = (ConnectionPlayList)SerializationManager.LoadObjectFromBytes(SerializationManager.SaveObjectToBytes(playList), typeof(ConnectionPlayList));
            clone.ID = Guid.NewGuid();
            if (resetDataSourceID)
            {
                clone.DataSourceID = engine?.DataSource?.ID.ToString();
            }

            return clone;
        }

        public static void SetPlayListToDefault(string playListName)
        {
            OptionManager.Options.DefaultPlayList = playListName;
            OptionManager.SaveOptions();
        }

        /// <summary>
        /// Opens the play list's entries; a play list of another data source is refused when checked.
        /// </summary>
        public static void ExecutePlayList(ConnectionEngine engine, ConnectionPlayList playList, OpenConnectionMode openConnectionMode, bool checkDataSource)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (checkDataSource && !string.IsNullOrEmpty(playList.DataSourceID) && !string.Equals(playList.DataSourceID, engine.DataSource?.ID.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                UIService.ShowErrorMessage($"The play list {playList.Name} belongs to another data source.");
                return;
            }

            foreach (var connection in Entries(engine, playList))
            {
                ConnectionManager.OpenConnection(engine, connection, openConnectionMode);
            }

            OptionManager.Options.LastOpenedPlayList = playList.Name;
        }

        /// <summary>
        /// Runs a script entry against each entry of the play list, waiting the delay (ms) between them.
        /// </summary>
        public static void ExecuteScriptAgainstPlayList(ConnectionEngine engine, ConnectionPlayList playList, bool embedded, bool checkDataSource, Connection scriptConnection, int scriptDelay)
        {
            foreach (var connection in Entries(engine, playList))
            {
                var script = scriptConnection.Clone(false);
                script.Host = connection.Host;
                ConnectionManager.OpenConnection(engine, script, embedded ? OpenConnectionMode.OpenEmbedded : OpenConnectionMode.Default);
                System.Threading.Thread.Sleep(Math.Max(0, scriptDelay));
            }
        }

        /// <summary>
        /// Selects the play list's entries in the tree; without a window there is no tree to select in.
        /// </summary>
        public static void SelectPlayList(ConnectionPlayList playList, bool isPrivate)
        {
        }

        public static void ClosePlayList(ConnectionEngine engine, ConnectionPlayList playList)
        {
            foreach (var connection in Entries(engine, playList))
            {
                ConnectionManager.CloseConnection(engine, connection);
            }
        }

        private static Connection[] Entries(ConnectionEngine engine, ConnectionPlayList playList)
        {
            return playList.ConnectionIDs.Select(engine.FindConnection).Where(c => c != null).ToArray();
        }
    }
}
