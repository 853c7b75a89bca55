namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The fields of a document: its kind and how it is shown.
    /// </summary>
    public class DocumentConnection
    {
        public string ConnectionSubType { get; set; }

        public DocumentConnectionType DocumentType { get; set; }
    }
}
