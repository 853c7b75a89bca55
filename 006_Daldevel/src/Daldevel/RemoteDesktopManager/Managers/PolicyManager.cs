namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The policies that an administrator sets for the application; none is set unless the administrator's settings say so.
    /// </summary>
    public static class PolicyManager
    {
        public static ApplicationPolicy Policy { get; set; } = new ApplicationPolicy();
    }
}
