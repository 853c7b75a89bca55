namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The group a batch action is listed in.
    /// </summary>
    public enum BatchActionCategory
    {
        General,
        ConvertTypes
    }
}
