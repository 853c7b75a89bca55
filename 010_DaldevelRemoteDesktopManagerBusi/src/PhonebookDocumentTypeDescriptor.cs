/*
 * Describes the phonebook document type, passed with no extra strings, and reports that it
 * supports embedding.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PhonebookDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public PhonebookDocumentTypeDescriptor()
            : base(DocumentConnectionType.Phonebook)
        {
        }

        public override bool SupportEmbedded => true;
    }
}
