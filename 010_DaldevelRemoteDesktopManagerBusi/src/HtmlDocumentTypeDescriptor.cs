/*
 * Describes HTML documents: .htm and .html files match, and they can open embedded or externally.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class HtmlDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public HtmlDocumentTypeDescriptor()
            : base(DocumentConnectionType.Html, "htm", "html")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
