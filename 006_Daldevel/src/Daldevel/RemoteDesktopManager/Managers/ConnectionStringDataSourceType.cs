namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The kind of database that a connection string reaches.
    /// </summary>
    public enum ConnectionStringDataSourceType
    {
        Unknown,
        MicrosoftSqlServer,
        MySql,
        Oracle,
        PostgreSql,
        SQLite,
        Odbc,
        OleDb
    }
}
