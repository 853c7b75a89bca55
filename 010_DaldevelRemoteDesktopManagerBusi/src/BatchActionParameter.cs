namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a batch action was given when it was set up.
    /// </summary>
    public class BatchActionParameter
    {
    }
}
