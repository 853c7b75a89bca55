namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// One line of a CSV file: its values, column by column.
    /// </summary>
    public class CsvRow
    {
        public CsvRow(string[] values)
        {
            // The array is kept, not copied, and its length can differ from the header's.
            this.Values = values;
        }

        public string[] Values { get; }
    }
}
