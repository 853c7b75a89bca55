/*
 * Describes Visio documents to its base, with the vsd and vsdx extensions.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class VisioDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public VisioDocumentTypeDescriptor()
            : base(DocumentConnectionType.Visio, "vsd", "vsdx")
        {
        }
    }
}
