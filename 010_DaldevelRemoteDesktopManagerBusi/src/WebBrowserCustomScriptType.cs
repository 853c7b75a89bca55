namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where the script run on a web entry's page comes from: written in the entry, an outside file, or a script entry.
    /// </summary>
    public enum WebBrowserCustomScriptType
    {
        CustomScript,
        External,
        Embedded
    }
}
