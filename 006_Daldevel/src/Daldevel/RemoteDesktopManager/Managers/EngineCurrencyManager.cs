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
    }
}
