namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The document part of an entry: its kind, where its content is, and that content when the entry holds it.
    /// </summary>
    public class DocumentConnection
    {
        public string ConnectionSubType { get; set; }

        public byte[] Data { get; set; }

        public DocumentDataMode DocumentDataMode { get; set; }

        public DocumentConnectionType DocumentType { get; set; }

        public string Filename { get; set; }

        public decimal Size { get; set; }

        public bool UseWebDefaultCredentials { get; set; }
    }
}
