namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Temporary rights on an entry, granted by an approver of the data source; the data sources here grant none.
    /// </summary>
    public static class TemporaryAccessManager
    {
        public static TemporaryAccessResult ValidateTemporaryAccess(ConnectionEngine engine, Business.Connection connection, SecurityRoleRight right)
        {
            return TemporaryAccessResult.Denied;
        }
    }
}
