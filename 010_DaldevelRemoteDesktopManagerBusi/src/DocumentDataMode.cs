namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a document's content is: in a file or at an address, in the entry itself, or in an attachment of the data source.
    /// </summary>
    public enum DocumentDataMode
    {
        Filename,
        Data,
        AttachmentDBV2
    }
}
