namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The host and credentials of a data entry: its host, else its address.
    /// </summary>
    public static class ConnectionBusinessHelper
    {
        public static string GetDataEntryHost(Connection connection) => connection.DataEntry.Host ?? connection.DataEntry.UrlMain ?? string.Empty;

        public static string GetDataEntryHostDomain(Connection connection) => connection.DataEntry.WebDomain ?? string.Empty;

        public static string GetDataEntryHostPassword(Connection connection) => connection.DataEntry.WebPassword ?? string.Empty;

        public static string GetDataEntryHostUserName(Connection connection) => connection.DataEntry.WebUserName ?? string.Empty;
    }
}
