namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The web console of a Dell iDRAC, whose login page names its password field "credential".
    /// </summary>
    public interface IDracConnection : IWebConnection
    {
    }
}
