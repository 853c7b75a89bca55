/*
 * Describes XML documents, with the single extension xml, and overrides SupportEmbedded to return
 * true.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class XMLDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public XMLDocumentTypeDescriptor()
            : base(DocumentConnectionType.Xml, "xml")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
