namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The engine of the data source in use: the one a call works on when it names none.
    /// </summary>
    public static class EngineCurrencyManager
    {
        public static ConnectionEngine CurrentEngine { get; set; }

        /// <summary>
        /// DataSourceEngine, MainEngine, JumpEngine and Current all read CurrentEngine, so setting
        /// it changes them all.
        /// </summary>
        public static ConnectionEngine DataSourceEngine => CurrentEngine;

        private static ConnectionEngine currentUIEngine;

        /// <summary>
        /// The engine whose entries the window shows: the private or global vault's while one of them is shown, else the current one.
        /// </summary>
        public static ConnectionEngine CurrentUIEngine
        {
            // Setting null makes this follow CurrentEngine again.
            get => currentUIEngine ?? CurrentEngine;
            set => currentUIEngine = value;
        }

        public static void AssertNotNull(ref ConnectionEngine engine)
        {
            // A given engine is kept; null becomes the current one, which may itself be null.
            engine ??= CurrentEngine;
        }

        public static ConnectionEngine MainEngine => CurrentEngine;

        /// <summary>
        /// The engine named, else the current one (the main one, for the calls that work on shared entries only).
        /// </summary>
        public static void AssertNotNull(ref ConnectionEngine engine, bool useMainEngine)
        {
            // MainEngine is CurrentEngine here, so both branches give the same engine.
            engine ??= useMainEngine ? MainEngine : CurrentEngine;
        }


        /// <summary>
        /// The engine that the sessions open through (the current one).
        /// </summary>
        public static ConnectionEngine JumpEngine => CurrentEngine;

        /// <summary>
        /// The engine of the user's private vault.
        /// </summary>
        public static ConnectionEngine PrivateVaultEngine => PrivateConnectionManager.Engine;

        /// <summary>
        /// The engine of the current data source's system vault, which holds what all its vaults share (the custom images,
        /// the shared templates): a new one when the current data source changes.
        /// </summary>
        public static ConnectionEngine GlobalEngine
        {
            // The cached engine is reused only while its DataSource equals the current one by ==;
            // with no current engine, both are null and a cached engine built then is kept.
            get => globalEngine != null && globalEngine.DataSource == CurrentEngine?.DataSource ? globalEngine : globalEngine = new Engine.ConnectionEngine { IsGlobal = true, DataSource = CurrentEngine?.DataSource };
            // An engine set here whose DataSource differs from the current one is replaced on the
            // next read.
            set => globalEngine = value;
        }

        private static ConnectionEngine globalEngine;

        /// <summary>
        /// The current engine, under the name that some callers use.
        /// </summary>
        public static ConnectionEngine Current => CurrentEngine;
    }
}
