/*
 * Describes spreadsheet documents: .xls, .xlsx, .xlsm or .csv files match in any case.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ExcelDocumentTypeDescriptor : DocumentTypeDescriptor
    {
        public ExcelDocumentTypeDescriptor()
            : base(DocumentConnectionType.Excel, "xls", "xlsx", "xlsm", "csv")
        {
        }
    }
}
