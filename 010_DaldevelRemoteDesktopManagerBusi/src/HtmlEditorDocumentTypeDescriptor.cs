/*
 * Describes the HTML editor kind: its empty filter matches no file, and it opens embedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class HtmlEditorDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public HtmlEditorDocumentTypeDescriptor()
            : base(DocumentConnectionType.HtmlEditor)
        {
        }

        public override bool SupportEmbedded => true;
    }
}
