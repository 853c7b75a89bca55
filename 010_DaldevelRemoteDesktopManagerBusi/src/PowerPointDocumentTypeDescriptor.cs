/*
 * Describes the PowerPoint document type, passed with both "ppt" and "pptx".
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PowerPointDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public PowerPointDocumentTypeDescriptor()
            : base(DocumentConnectionType.PowerPoint, "ppt", "pptx")
        {
        }
    }
}
