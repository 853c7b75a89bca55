/*
 * Describes Dockerfile documents, shown embedded; "app.dockerfile" matches, but a bare
 * "Dockerfile" has no extension and does not.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DockerfileDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public DockerfileDocumentTypeDescriptor()
            : base(DocumentConnectionType.Dockerfile, "dockerfile")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
