namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The format of a secure note.
    /// </summary>
    public enum SecureNoteType
    {
        MarkDown
    }
}
