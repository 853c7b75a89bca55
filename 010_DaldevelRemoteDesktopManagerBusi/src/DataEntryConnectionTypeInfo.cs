/*
 * Pairs one DataEntryConnectionType with a free-text sub-kind, and a data entry keeps a list of
 * these. The empty constructor leaves the kind at WebBrowserUrl and the sub-kind null.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind that a data entry has, with its sub-kind.
    /// </summary>
    public class DataEntryConnectionTypeInfo
    {
        public DataEntryConnectionTypeInfo()
        {
        }

        public DataEntryConnectionTypeInfo(DataEntryConnectionType dataEntryConnectionType, string subConnectionType)
        {
            this.DataEntryConnectionType = dataEntryConnectionType;
            this.SubConnectionType = subConnectionType;
        }

        public DataEntryConnectionType DataEntryConnectionType { get; set; }

        public string SubConnectionType { get; set; }
    }
}
