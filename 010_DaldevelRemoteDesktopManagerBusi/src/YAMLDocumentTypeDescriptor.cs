/*
 * Describes YAML documents (yaml, yml) and overrides SupportEmbedded to return true.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class YAMLDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public YAMLDocumentTypeDescriptor()
            : base(DocumentConnectionType.Yaml, "yaml", "yml")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
