/*
 * Describes the documentation document kind, passing DaldevelDocumentation to its base and
 * answering true to SupportEmbedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DaldevelDocumentationTypeDescriptor : DocumentTypeDescriptor
    {
        public DaldevelDocumentationTypeDescriptor()
            : base(DocumentConnectionType.DaldevelDocumentation)
        {
        }

        public override bool SupportEmbedded => true;
    }
}
