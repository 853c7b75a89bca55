/*
 * Describes the Config document kind with the cfg, conf, config and ini names, opened embedded.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConfigDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public ConfigDocumentTypeDescriptor()
            : base(DocumentConnectionType.Config, "cfg", "conf", "config", "ini")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
