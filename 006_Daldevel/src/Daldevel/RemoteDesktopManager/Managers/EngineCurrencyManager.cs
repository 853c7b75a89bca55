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
        /// The engine shown in the app's window.
        /// </summary>
        public static ConnectionEngine CurrentUIEngine => CurrentEngine;

        private static ConnectionEngine globalEngine;

        /// <summary>
        /// The engine of the system vault, which holds what all vaults share (the custom images).
        /// </summary>
        public static ConnectionEngine GlobalEngine
        {
            get => globalEngine ??= new Engine.ConnectionEngine { IsGlobal = true, DataSource = CurrentEngine?.DataSource };
            set => globalEngine = value;
        }
    }
}
