namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The engine that works on a data source's entries, as the business library sees it.
    /// </summary>
    public interface IConnectionEngine
    {
    }
}
