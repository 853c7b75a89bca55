using CsvHelper;
using CsvHelper.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// A CSV file read whole: the names of its columns and its rows.
    /// </summary>
    public class Csv
    {
        public string[] Header { get; set; }

        public CsvRow[] Rows { get; set; }

        /// <summary>
        /// Reads a comma-separated file; values may be quoted and hold commas and line ends. With a header, the first
        /// line names the columns; without one, every line is a row and the header is empty.
        /// </summary>
        public static Csv Load(string fileName, bool hasHeader)
        {
            var records = new List<string[]>();
            using (var reader = new StreamReader(fileName))
            using (var parser = new CsvParser(reader, new CsvConfiguration(CultureInfo.InvariantCulture)))
            {
                while (parser.Read())
                {
                    records.Add(parser.Record);
                }
            }

            var header = hasHeader && records.Count > 0 ? records[0] : new string[0];
            return new Csv { Header = header, Rows = records.Skip(hasHeader ? 1 : 0).Select(r => new CsvRow(r)).ToArray() };
        }
    }
}
