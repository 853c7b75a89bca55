namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How a web page's address is matched to an entry.
    /// </summary>
    public enum BrowserExtensionLinkerCompareType
    {
        HostName
    }
}
