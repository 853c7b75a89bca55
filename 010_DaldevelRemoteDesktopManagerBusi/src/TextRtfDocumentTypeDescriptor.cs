/*
 * Describes RTF documents, passing "rtf" to the base, and shows them embedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TextRtfDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public TextRtfDocumentTypeDescriptor()
            : base(DocumentConnectionType.Rtf, "rtf")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
