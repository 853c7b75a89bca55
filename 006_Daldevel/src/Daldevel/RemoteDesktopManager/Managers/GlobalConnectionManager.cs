namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The global vault: the entries that the data source's vaults share.
    /// </summary>
    public static class GlobalConnectionManager
    {
        public static ConnectionEngine Engine => EngineCurrencyManager.MainEngine?.GlobalEngine;

        /// <summary>
        /// The window shows the global vault.
        /// </summary>
        public static bool IsCurrent => Engine != null && EngineCurrencyManager.CurrentUIEngine == Engine;
    }
}
