namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The user's private vault.
    /// </summary>
    public static class PrivateConnectionManager
    {
        public static ConnectionEngine Engine => EngineCurrencyManager.MainEngine?.UserEngine;

        /// <summary>
        /// The window shows the private vault.
        /// </summary>
        public static bool IsCurrent => Engine != null && EngineCurrencyManager.CurrentUIEngine == Engine;
    }
}
