/*
 * Describes the JSON document kind, handing "json" to the base, and allows embedded display.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class JsonDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public JsonDocumentTypeDescriptor()
            : base(DocumentConnectionType.Json, "json")
        {
        }

        public override bool SupportEmbedded => true;
    }
}
