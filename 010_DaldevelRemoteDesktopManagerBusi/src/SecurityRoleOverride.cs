namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an entry's permissions come from: the default ones, its folder's, or its own (allowed or denied).
    /// </summary>
    public enum SecurityRoleOverride
    {
        Default,
        Parent,
        ForceOn,
        ForceOff
    }
}
