/*
 * Describes Word documents to its base, with the doc and docx extensions.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class WordDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public WordDocumentTypeDescriptor()
            : base(DocumentConnectionType.Word, "doc", "docx")
        {
        }
    }
}
