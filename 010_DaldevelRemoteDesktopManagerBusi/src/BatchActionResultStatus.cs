/*
 * The outcomes a batch action can report for one entry.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum BatchActionResultStatus
    {
        Success,
        Failed,
        OperationFailed,
        Error
    }
}
