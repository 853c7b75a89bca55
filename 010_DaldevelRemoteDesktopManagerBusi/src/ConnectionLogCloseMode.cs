namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How the closing of a session is logged.
    /// </summary>
    public enum ConnectionLogCloseMode
    {
        /// <summary>
        /// The only value, and so the value of any unset field.
        /// </summary>
        None
    }
}
