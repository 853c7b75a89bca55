using Daldevel.RemoteDesktopManager.Functions;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A table in the HTML overview (the custom fields: their names and values).
    /// </summary>
    public class OverviewTable : OverviewRow
    {
        public string[] Headers { get; set; }

        public Entry[][] Rows { get; set; }

        /// <summary>
        /// A cell of the table: plain, or concealed as a password row is.
        /// </summary>
        public class Entry : OverviewRowPassword
        {
            public Entry(string value, bool isSensitive)
                : base(value, null, true, null)
            {
                this.IsSensitive = isSensitive;
            }

            public Entry(string value, string password, bool includeValue, ActionButton[] buttons)
                : base(value, password, includeValue, buttons)
            {
                this.IsSensitive = true;
            }

            public bool IsSensitive { get; }
        }
    }
}
