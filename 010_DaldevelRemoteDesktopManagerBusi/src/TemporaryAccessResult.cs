namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The answer to a request for temporary access to an entry: granted, none found, or cancelled by the user.
    /// </summary>
    public enum TemporaryAccessResult
    {
        SUCCESS,
        Success = SUCCESS,
        NO_MATCH,
        CANCEL
    }
}
