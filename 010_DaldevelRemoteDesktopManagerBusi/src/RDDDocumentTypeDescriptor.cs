/*
 * Describes the RDD document type, passed with the string "rdd".
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class RDDDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public RDDDocumentTypeDescriptor()
            : base(DocumentConnectionType.RDD, "rdd")
        {
        }
    }
}
