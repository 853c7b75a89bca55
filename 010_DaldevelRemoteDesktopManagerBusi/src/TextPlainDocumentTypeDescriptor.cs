/*
 * Describes plain text documents, passing "txt" and "log" to the base, and shows them embedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TextPlainDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public TextPlainDocumentTypeDescriptor()
            : base(DocumentConnectionType.Text, "txt", "log")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
