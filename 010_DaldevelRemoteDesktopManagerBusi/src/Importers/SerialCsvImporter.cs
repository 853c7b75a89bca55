/*
 * Imports software serial lists from CSV using a fixed four-column header: Software, Version,
 * RegistrationName and Serial. GetMapping refers to these columns by name and always returns the
 * same mapping, whatever header the file has.
 */
using Daldevel.RemoteDesktopManager.Business.Importers;
using System;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public sealed class SerialCsvImporter : CsvPasswordImporter
    {
        public override bool HasHeader => true;

        public SerialCsvImporter(ICsvPasswordImporterExecutionContext context) : base(context)
        {

        }

        protected override string[] GetDynamicHeader()
        {
            return new string[] { "Software", "Version", "RegistrationName", "Serial" };
        }

        protected override CsvImportMapping? GetMapping(string[] csvHeader)
        {
            return new CsvImportMapping("Software", "Version", "RegistrationName", "Serial", null);
        }
    }
}
