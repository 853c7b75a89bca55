/*
 * Translates between the two database enums and display names through three fixed tables, and
 * reads or rewrites single values of a connection string through DbConnectionStringBuilder. The
 * display-name lookups and the string methods share no state. The string methods take the lists of
 * key names held here, so a caller passes PasswordParamNames or UserIdParamNames to read or set a
 * user or password under whichever spelling the string uses.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Database connection strings: the kinds of database and their client libraries by display name, and reading or
    /// changing one value (user, password...) of a string, written the way its client library reads it.
    /// </summary>
    public static class ConnectionStringManager
    {
        /// <summary>
        /// Unknown has no entry, so its display name comes back empty and no display name maps back
        /// to it.
        /// </summary>
        private static readonly Dictionary<ConnectionStringDataSourceType, string> dataSourceNames = new Dictionary<ConnectionStringDataSourceType, string>
        {
            { ConnectionStringDataSourceType.MicrosoftSqlServer, "Microsoft SQL Server" },
            { ConnectionStringDataSourceType.MySql, "MySQL" },
            { ConnectionStringDataSourceType.Oracle, "Oracle" },
            { ConnectionStringDataSourceType.PostgreSql, "PostgreSQL" },
            { ConnectionStringDataSourceType.SQLite, "SQLite" },
            { ConnectionStringDataSourceType.Odbc, "ODBC" },
            { ConnectionStringDataSourceType.OleDb, "OLE DB" },
        };

        private static readonly Dictionary<ConnectionStringDataProviderType, string> dataProviderNames = new Dictionary<ConnectionStringDataProviderType, string>
        {
            { ConnectionStringDataProviderType.SqlClient, ".NET Framework Data Provider for SQL Server" },
            { ConnectionStringDataProviderType.MySqlClient, "MySQL Data Provider" },
            { ConnectionStringDataProviderType.OracleClient, "Oracle Data Provider for .NET" },
            { ConnectionStringDataProviderType.Npgsql, "Npgsql Data Provider" },
            { ConnectionStringDataProviderType.SQLite, "SQLite Data Provider" },
            { ConnectionStringDataProviderType.Odbc, ".NET Framework Data Provider for ODBC" },
            { ConnectionStringDataProviderType.OleDb, ".NET Framework Data Provider for OLE DB" },
        };

        /// <summary>
        /// The order of each array is the order of the display names that
        /// GetDataProvidersDisplayNamesFromDataSource returns for that kind of database.
        /// </summary>
        private static readonly Dictionary<ConnectionStringDataSourceType, ConnectionStringDataProviderType[]> dataSourceProviders = new Dictionary<ConnectionStringDataSourceType, ConnectionStringDataProviderType[]>
        {
            { ConnectionStringDataSourceType.MicrosoftSqlServer, new[] { ConnectionStringDataProviderType.SqlClient, ConnectionStringDataProviderType.Odbc, ConnectionStringDataProviderType.OleDb } },
            { ConnectionStringDataSourceType.MySql, new[] { ConnectionStringDataProviderType.MySqlClient, ConnectionStringDataProviderType.Odbc } },
            { ConnectionStringDataSourceType.Oracle, new[] { ConnectionStringDataProviderType.OracleClient, ConnectionStringDataProviderType.Odbc, ConnectionStringDataProviderType.OleDb } },
            { ConnectionStringDataSourceType.PostgreSql, new[] { ConnectionStringDataProviderType.Npgsql, ConnectionStringDataProviderType.Odbc } },
            { ConnectionStringDataSourceType.SQLite, new[] { ConnectionStringDataProviderType.SQLite } },
            { ConnectionStringDataSourceType.Odbc, new[] { ConnectionStringDataProviderType.Odbc } },
            { ConnectionStringDataSourceType.OleDb, new[] { ConnectionStringDataProviderType.OleDb } },
        };

        public static string[] DataProviderDisplayNames => dataProviderNames.Values.ToArray();

        public static string[] DataSourceDisplayNames => dataSourceNames.Values.ToArray();

        /// <summary>
        /// The order counts: reading returns the value of the first name present, and writing falls
        /// back to the first name, Password, when none is present.
        /// </summary>
        public static string[] PasswordParamNames { get; } = { "Password", "Pwd" };

        public static string[] UserIdParamNames { get; } = { "User ID", "UID", "User", "User Name", "Username" };

        public static string GetDataProviderDisplayNameFromType(ConnectionStringDataProviderType providerType)
        {
            // Unknown, or any value without an entry, gives an empty string rather than null.
            return dataProviderNames.TryGetValue(providerType, out var name) ? name : string.Empty;
        }

        public static ConnectionStringDataProviderType GetDataProviderTypeFromDisplayName(string displayName)
        {
            // The match is exact and case sensitive; a name not found gives the default pair,
            // whose key is Unknown.
            return dataProviderNames.FirstOrDefault(p => p.Value == displayName).Key;
        }

        public static string[] GetDataProvidersDisplayNamesFromDataSource(ConnectionStringDataSourceType dataSourceType)
        {
            // A kind with no entry, such as Unknown, gives an empty array.
            return dataSourceProviders.TryGetValue(dataSourceType, out var providers) ? providers.Select(GetDataProviderDisplayNameFromType).ToArray() : Array.Empty<string>();
        }

        public static string GetDataSourceDisplayNameFromType(ConnectionStringDataSourceType sourceType)
        {
            return dataSourceNames.TryGetValue(sourceType, out var name) ? name : string.Empty;
        }

        public static ConnectionStringDataSourceType GetDataSourceTypeFromDisplayName(string displayName)
        {
            return dataSourceNames.FirstOrDefault(p => p.Value == displayName).Key;
        }

        /// <summary>
        /// The value of the first of the names that the string holds (names are not case sensitive); null when it holds none.
        /// </summary>
        public static string GetParamValueFromConnectionString(string connectionString, IEnumerable<string> paramNames)
        {
            // A string that the general syntax rejects with ArgumentException is parsed again with
            // ODBC rules; if that also fails, the exception reaches the caller.
            DbConnectionStringBuilder builder;
            try
            {
                builder = Parse(connectionString, false);
            }
            catch (ArgumentException)
            {
                builder = Parse(connectionString, true);
            }

            // The names are tried in the caller's order, so "UID=a;User=b" with UserIdParamNames
            // returns "a".
            foreach (var name in paramNames)
            {
                if (builder.TryGetValue(name, out var value))
                {
                    // Example: "{p}}w}" has its outer braces stripped and its doubled brace
                    // halved, giving "p}w"; a lone "{" is returned as it is.
                    var text = value?.ToString();
                    // a value in ODBC's quoting: {...}, a } doubled
                    return text != null && text.Length > 1 && text.StartsWith('{') && text.EndsWith('}') ? text[1..^1].Replace("}}", "}") : text;
                }
            }

            // An empty or null string parses to no keys and so also ends here.
            return null;
        }

        /// <summary>
        /// Gives the value to the first of the names that the string holds, or adds it under the first name; ODBC strings
        /// are written with ODBC's quoting ({...}), the others with quotes.
        /// </summary>
        public static string UpdateConnectionStringToNewValue(string connectionString, string[] paramNames, string newValue, ConnectionStringDataProviderType providerType)
        {
            // Unlike reading, there is no retry here: a string that the chosen rules reject
            // throws.
            var builder = Parse(connectionString, providerType == ConnectionStringDataProviderType.Odbc);
            // "Pwd=x" with PasswordParamNames keeps the key Pwd; an empty names array throws here.
            var name = paramNames.FirstOrDefault(builder.ContainsKey) ?? paramNames[0];

            // The indexer replaces the value when the key is present and adds it when absent.
            builder[name] = newValue;

            // The whole string is written out again by the builder, so the other values come back
            // in the builder's own quoting.
            return builder.ConnectionString;
        }


        private static DbConnectionStringBuilder Parse(string connectionString, bool useOdbcRules)
        {
            // Null is read as an empty string, giving a builder with no keys.
            return new DbConnectionStringBuilder(useOdbcRules) { ConnectionString = connectionString ?? string.Empty };
        }
    }
}
