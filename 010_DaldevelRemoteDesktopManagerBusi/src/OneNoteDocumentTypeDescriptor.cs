/*
 * Describes the OneNote document kind, handing "one" to the base constructor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class OneNoteDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public OneNoteDocumentTypeDescriptor()
            : base(DocumentConnectionType.OneNote, "one")
        {
        }
    }
}
