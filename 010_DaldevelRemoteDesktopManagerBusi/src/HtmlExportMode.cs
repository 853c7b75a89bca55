namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an HTML overview is made for: a page exported to a file, or the overview that the app shows beside the
    /// entry (its context), where concealed values stay in the app.
    /// </summary>
    public enum HtmlExportMode
    {
        Export,
        Context
    }
}
