namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How a user name is written with its domain.
    /// </summary>
    public enum ConnectionUserNameFormat
    {
        Standard,
        UserPrincipalName
    }
}
