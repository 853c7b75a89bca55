namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The engines that the app works with now.
    /// </summary>
    public static class EngineCurrencyManager
    {
        /// <summary>
        /// The engine of the data source that is open.
        /// </summary>
        public static ConnectionEngine DataSourceEngine { get; set; }

        /// <summary>
        /// A caller that has no engine works on the open data source's engine.
        /// </summary>
        public static void AssertNotNull(ref ConnectionEngine engine)
        {
            engine ??= DataSourceEngine;
        }
    }
}
