namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What the signed-in user of an engine's data source may do.
    /// </summary>
    public class ConnectionEngineContext
    {
        /// <summary>
        /// Passwords may be typed into sessions and tools.
        /// </summary>
        public bool AllowSendKeyPassword { get; set; }

        public Business.Entities.UserEntity User { get; set; } = new Business.Entities.UserEntity();
    }
}
