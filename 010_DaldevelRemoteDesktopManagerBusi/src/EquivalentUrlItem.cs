namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Another address that a web entry answers for.
    /// </summary>
    public class EquivalentUrlItem
    {
        public BrowserExtensionLinkerCompareType CompareType { get; set; }

        public string Url { get; set; }
    }
}
