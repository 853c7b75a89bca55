namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings that a data source imposes on its users: when the app locks and what locking does to the data source.
    /// </summary>
    public class DataSourceSettings
    {
        public DefaultBoolean AutoLockAutomaticallyReconnectOnActivity { get; set; }

        public DefaultBoolean AutoLockGoOfflineIfAvailable { get; set; }

        public DefaultBoolean AutoLockOnStandby { get; set; }

        /// <summary>
        /// Minutes of inactivity before the data source is disconnected.
        /// </summary>
        public int AutoLockTimeOut { get; set; }
    }
}
