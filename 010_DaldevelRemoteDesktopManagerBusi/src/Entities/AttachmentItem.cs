using System;

namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// A file attached to an entry, with the document settings it opens with.
    /// </summary>
    public class AttachmentItem
    {
        public byte[] AttachmentData { get; set; }

        public Guid ConnectionID { get; set; }

        public ConnectionDisplayMode DisplayMode { get; set; }

        public DocumentConnection Document { get; set; } = new DocumentConnection();

        public string Filename { get; set; }

        public string Title { get; set; }
    }
}
