namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Which of the maker's cloud environments the app signs in to.
    /// </summary>
    public enum DaldevelEnvironment
    {
        Production,
        Staging
    }
}
