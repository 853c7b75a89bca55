namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where an entry made from a template takes its port: the template's host as it is, the entry's, or the template's.
    /// </summary>
    public enum TemplatePortSource
    {
        Default,
        Connection,
        Template
    }
}
