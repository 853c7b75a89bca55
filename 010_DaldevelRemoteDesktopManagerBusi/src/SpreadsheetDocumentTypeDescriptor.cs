/*
 * Describes the spreadsheet document kind, passing only its kind to the base, and marks it
 * embeddable.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SpreadsheetDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public SpreadsheetDocumentTypeDescriptor()
            : base(DocumentConnectionType.Spreadsheet)
        {
        }

        public override bool SupportEmbedded => true;
    }
}
