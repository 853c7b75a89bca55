/*
 * Describes the PDF document type, passed with the string "pdf", and reports that it supports
 * embedding.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PDFDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public PDFDocumentTypeDescriptor()
            : base(DocumentConnectionType.Pdf, "pdf")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
