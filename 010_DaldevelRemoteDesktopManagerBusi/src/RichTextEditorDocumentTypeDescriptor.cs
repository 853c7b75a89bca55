/*
 * Describes the rich text editor document kind, passing only its kind to the base, and marks it
 * embeddable.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class RichTextEditorDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public RichTextEditorDocumentTypeDescriptor()
            : base(DocumentConnectionType.RichTextEditor)
        {
        }

        public override bool SupportEmbedded => true;
    }
}
