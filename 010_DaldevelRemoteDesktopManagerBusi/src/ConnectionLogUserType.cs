namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How a user is written in the entries' logs: the data source's user name, or the one of the computer's session.
    /// </summary>
    public enum ConnectionLogUserType
    {
        /// <summary>
        /// The first value, so an unset field logs the data source's user name.
        /// </summary>
        UserName,
        LoggedUserName
    }
}
