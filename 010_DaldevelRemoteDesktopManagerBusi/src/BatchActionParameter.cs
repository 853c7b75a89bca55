namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the user chose for a batch action before it runs on the entries (the actions here ask nothing).
    /// </summary>
    public class BatchActionParameter
    {
    }
}
