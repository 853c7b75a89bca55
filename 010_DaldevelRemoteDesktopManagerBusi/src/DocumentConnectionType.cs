namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of a document.
    /// </summary>
    public enum DocumentConnectionType
    {
        Unknown,
        Text
    }
}
