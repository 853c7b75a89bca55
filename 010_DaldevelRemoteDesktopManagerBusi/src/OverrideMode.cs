namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Which overrides of an entry apply: this machine's (Template), the user's in the data source (Context), or the
    /// user's when there is one, else this machine's (Automatic).
    /// </summary>
    public enum OverrideMode
    {
        Automatic,
        Template,
        Context
    }
}
