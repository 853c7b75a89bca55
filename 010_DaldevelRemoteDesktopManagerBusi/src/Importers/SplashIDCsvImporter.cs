/*
 * Imports SplashID CSV exports, which have no header row. GetDynamicHeader supplies five column
 * names in file order, and GetMapping refers to those columns by name.
 */
using Daldevel.RemoteDesktopManager.Business.Importers;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public sealed class SplashIDCsvImporter : CsvPasswordImporter
    {
        public override bool HasHeader => false;

        public SplashIDCsvImporter(ICsvPasswordImporterExecutionContext context) : base(context)
        {

        }

        protected override string[] GetDynamicHeader()
        {
            // The names are assigned to columns by position, so their order must match the column
            // order of the export.
            return new string[] { "PlashIDType", "Name", "Username", "Password", "Url" };
        }

        protected override CsvImportMapping? GetMapping(string[] csvHeader)
        {
            return new CsvImportMapping("Name", "Url", "UserName", "Password", null);
        }
    }
}
