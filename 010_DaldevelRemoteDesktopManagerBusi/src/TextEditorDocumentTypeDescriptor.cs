/*
 * Describes text editor documents, passing no strings to the base, and shows them embedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TextEditorDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public TextEditorDocumentTypeDescriptor()
            : base(DocumentConnectionType.TextEditor)
        {
        }

        public override bool SupportEmbedded => true;
    }
}
