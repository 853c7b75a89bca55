namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an entry's description is kept: plain text, rich text or a web page's address.
    /// </summary>
    public enum DescriptionMode
    {
        Text,
        Rtf,
        Url
    }
}
