namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A batch action succeeded on the entry, failed, or could not run at all.
    /// </summary>
    public enum BatchActionResultStatus
    {
        Success,

        Failed,

        OperationFailed
    }
}
