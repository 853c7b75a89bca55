/*
 * Describes email documents: .eml or .msg files match in any case.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class EmailDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public EmailDocumentTypeDescriptor()
            : base(DocumentConnectionType.Email, "eml", "msg")
        {
        }
    }
}
