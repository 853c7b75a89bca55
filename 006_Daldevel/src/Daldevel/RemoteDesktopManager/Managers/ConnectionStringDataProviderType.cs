namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The client library that reads a connection string.
    /// </summary>
    public enum ConnectionStringDataProviderType
    {
        Unknown,
        SqlClient,
        MySqlClient,
        OracleClient,
        Npgsql,
        SQLite,
        Odbc,
        OleDb
    }
}
