/*
 * Describes the ActiveDocument kind with an empty filter, so IsDocumentFile matches no file.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DefaultDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public DefaultDocumentTypeDescriptor()
            : base(DocumentConnectionType.ActiveDocument)
        {
        }
    }
}
