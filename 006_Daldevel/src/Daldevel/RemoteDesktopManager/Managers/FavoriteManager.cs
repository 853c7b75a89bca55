using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The favourite folders of the data source in use, kept in its favourite folder list (read on first use of each data source).
    /// </summary>
    public static class FavoriteManager
    {
        private static List<FavoriteFolder> folders;

        private static string foldersFileName;

        public static ICustomConnectionFolder[] Folders => LoadedFolders.ToArray<ICustomConnectionFolder>();

        private static List<FavoriteFolder> LoadedFolders
        {
            get
            {
                // The file name is worked out on every access, so a change of data source reloads
                // the list from that source's file; changes not saved before then are lost.
                string fileName = FileManager.GetCurrentFavoriteFolderListFileName(ConnectionManager.DataSource);
                if (folders == null || fileName != foldersFileName)
                {
                    foldersFileName = fileName;
                    // A missing file gives an empty list, which is written out only by
                    // SaveFavoriteFolders.
                    folders = File.Exists(fileName)
                        ? ((FavoriteFolder[])SerializationManager.LoadObjectFromFile(fileName, typeof(FavoriteFolder[]))).ToList()
                        : new List<FavoriteFolder>();
                }

                return folders;
            }
        }

        /// <summary>
        /// Adds a favourite folder of that name under the folder path unless there is one.
        /// </summary>
        public static void AddFolder(string currentGroup, string name)
        {
            // Blank names are ignored. A duplicate has the same group exactly and the same name
            // ignoring case in the current culture.
            if (string.IsNullOrWhiteSpace(name) || LoadedFolders.Any(f => f.Group == currentGroup && string.Equals(f.Name, name, StringComparison.CurrentCultureIgnoreCase)))
            {
                return;
            }

            // In memory only until SaveFavoriteFolders is called.
            LoadedFolders.Add(new FavoriteFolder { Group = currentGroup, Name = name });
        }

        /// <summary>
        /// Deletes the favourite folders of that name (under the folder path, when one is given); asks first when told to.
        /// </summary>
        public static bool DeleteFolder(string name, string group, bool confirm)
        {
            // A null group matches folders in any group.
            var found = LoadedFolders.Where(f => string.Equals(f.Name, name, StringComparison.CurrentCultureIgnoreCase) && (group == null || f.Group == group)).ToList();
            // Returns false without asking when nothing matches, and also when the answer is
            // anything but Yes.
            if (found.Count == 0 || (confirm && UIService.ShowYesNoWarningMessage(string.Format(Properties.MsgResources.AreYouSureYouWantToDeleteX, name)) != System.Windows.Forms.DialogResult.Yes))
            {
                return false;
            }

            LoadedFolders.RemoveAll(found.Contains);
            return true;
        }

        public static void SaveFavoriteFolders(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            // A null engine means the current one, whose data source may still be null.
            string fileName = FileManager.GetCurrentFavoriteFolderListFileName(engine?.DataSource);
            SerializationManager.SaveObjectToFile(fileName, LoadedFolders.ToArray());
        }
    }
}
