namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Moves an engine between its data source and the data source's offline copy.
    /// </summary>
    public static class OfflineManager
    {
        public static void GoOffline(ConnectionEngine engine, bool silent)
        {
            engine.IsOffline = true;
            if (!silent)
            {
                LogManager.LogDebug("OfflineManager.GoOffline: " + engine.DataSource.Name);
            }
        }
    }
}
