using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class OfflineManager
    {
        /// <summary>
        /// Whether a document goes into the offline copy: the entry's own choice, else the data source's.
        /// </summary>
        public static SynchronizeDocumentToOfflineMode GetSynchronizeDocumentToOfflineMode(ConnectionEngine engine, Connection connection)
        {
            var mode = connection.Security.SynchronizeDocumentToOfflineMode;
            return mode != SynchronizeDocumentToOfflineMode.Default ? mode : engine.DataSourceSettings.SynchronizeDocumentToOfflineMode;
        }

        public static void GoOffline(ConnectionEngine engine, bool silent)
        {
            engine.IsOffline = true;
            if (!silent)
            {
                LogManager.LogDebug("OfflineManager.GoOffline: " + engine.DataSource.Name);
            }
        }

        /// <summary>
        /// Reads the user's security of the offline copy; the copy keeps it with its entries, so nothing more is read.
        /// </summary>
        public static void LoadSecurity(ConnectionEngine engine)
        {
        }

        public static void GoOnline(ConnectionEngine engine)
        {
            engine.IsOffline = false;
        }

        /// <summary>
        /// The engine's data source may go offline: its settings allow an offline copy.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine)
        {
            return engine.AllowOffline();
        }
    }
}
