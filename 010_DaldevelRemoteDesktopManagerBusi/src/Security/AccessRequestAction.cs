namespace Daldevel.RemoteDesktopManager.Business.Security
{
    /// <summary>
    /// What a granted temporary access request lets the user do with the entry.
    /// </summary>
    public enum AccessRequestAction
    {
        IsAuthorizedToUse,
        IsAuthorizedToExecute,
        IsAuthorizedToViewCredentials,
        IsAuthorizedToUsePermissionSet
    }
}
