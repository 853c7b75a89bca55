namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The engine of the data source in use: the one a call works on when it names none.
    /// </summary>
    public static class EngineCurrencyManager
    {
        public static ConnectionEngine CurrentEngine { get; set; }

        public static ConnectionEngine DataSourceEngine => CurrentEngine;

        public static void AssertNotNull(ref ConnectionEngine engine)
        {
            engine ??= CurrentEngine;
        }

        public static ConnectionEngine MainEngine => CurrentEngine;

        /// <summary>
        /// The engine named, else the current one (the main one, for the calls that work on shared entries only).
        /// </summary>
        public static void AssertNotNull(ref ConnectionEngine engine, bool useMainEngine)
        {
            engine ??= useMainEngine ? MainEngine : CurrentEngine;
        }

        /// <summary>
        /// The current engine, under the name that some callers use.
        /// </summary>
        public static ConnectionEngine E17132 => CurrentEngine;

        /// <summary>
        /// The engine of the window in front; the app has one window, so it is the current engine.
        /// </summary>
        public static ConnectionEngine CurrentUIEngine => CurrentEngine;
    }
}
