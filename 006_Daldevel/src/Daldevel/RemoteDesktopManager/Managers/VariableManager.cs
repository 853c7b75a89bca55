using System;
using System.Collections.Generic;
using System.Security;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Replaces the variables written in a value: %NAME% of the environment, ~ for the home folder, and the values of an
    /// entry ($NAME$, $HOST$, $USERNAME$, $DOMAIN$, $PASSWORD$, and $QUICK_CONNECT$, the host that quick connect was given).
    /// </summary>
    public static class VariableManager
    {
        public static string ExpandVariables(ConnectionEngine engine, string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            value = Environment.ExpandEnvironmentVariables(value);

            if (value == "~" || value.StartsWith("~/"))
                value = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + value.Substring(1);

            return value;
        }

        /// <summary>
        /// Writes the values of an entry in place of its variables. The text is XML (an entry's saved form), so the values
        /// are escaped; the password only goes in when the data source allows passwords to be sent.
        /// </summary>
        public static string ReplaceVariables(ConnectionEngine engine, string value, Connection connection, bool allowSendKeyPassword = false)
        {
            return Replace(value, connection, SecurityElement.Escape, allowSendKeyPassword, connection?.HostPassword);
        }

        /// <summary>
        /// Writes the values of an entry in place of its variables, the password left out (names and folder paths).
        /// </summary>
        public static string ReplaceVariables(ConnectionEngine engine, string value, Connection connection)
        {
            return ReplaceVariables(engine, value, connection, false);
        }

        /// <summary>
        /// Writes the entry's values, each encoded, in place of $NAME$, $HOST$, $USERNAME$ and $DOMAIN$, and the password
        /// given in place of $PASSWORD$ when asked, and the host that quick connect was given in place of $QUICK_CONNECT$ (a
        /// missing value is written empty).
        /// </summary>
        private static string Replace(string value, Connection connection, Func<string, string> encode, bool replacePassword, string password)
        {
            if (string.IsNullOrEmpty(value) || connection == null)
                return value;

            var variables = new List<(string, string)> { ("$NAME$", connection.Name), ("$HOST$", connection.Host), ("$USERNAME$", connection.HostUserName), ("$DOMAIN$", connection.HostDomain) };
            if (replacePassword)
                variables.Add(("$PASSWORD$", password));
            variables.Add(("$QUICK_CONNECT$", connection.TempConnectionData?.QuickConnectValue));

            foreach (var (variable, replacement) in variables)
                value = value.Replace(variable, encode(replacement ?? string.Empty), StringComparison.OrdinalIgnoreCase);

            return value;
        }

        public enum VariableContext
        {
            Macro
        }

        /// <summary>
        /// Writes the values of an entry in place of its variables in a macro; the values go in as they are in plain text
        /// (escaped for an XML text otherwise), the password only when asked.
        /// </summary>
        public static string ReplaceVariables(ConnectionEngine engine, string value, Connection connection, VariableContext context, bool includePassword, bool plainText)
        {
            return Replace(value, connection, plainText ? text => text : SecurityElement.Escape, includePassword, connection?.HostPassword);
        }

        /// <summary>
        /// Writes the values of an entry in place of its variables in a script: as they are, or escaped for a JavaScript
        /// string; a script may use the password.
        /// </summary>
        public static string ReplaceVariables(ConnectionEngine engine, string value, Connection connection, bool useScriptVariable, bool escapeForJavaScript, bool useJavascriptListString)
        {
            return Replace(value, connection, escapeForJavaScript ? System.Web.HttpUtility.JavaScriptStringEncode : text => text, true, useScriptVariable ? connection?.HostPassword : null);
        }
    

        public const string HostVariable = "$HOST$";

        public const string HostWithoutDomainVariable = "$HOST_NO_DOMAIN$";

        public const string RemoteManagementServerHostVariable = "$REMOTE_MANAGEMENT_SERVER_HOST$";

        /// <summary>
        /// A host's name without its domain (server01 of server01.corp.test); an IP address stays whole.
        /// </summary>
        public static string GetHostWithoutDomain(string host)
        {
            if (string.IsNullOrEmpty(host) || System.Net.IPAddress.TryParse(host, out _))
            {
                return host;
            }

            return host.Split('.')[0];
        }

        /// <summary>
        /// Writes the values of an entry in place of its variables (the depth and resolve flags of nested entries have no
        /// use here: an entry's variables are its own values).
        /// </summary>
        public static string ReplaceVariables(ConnectionEngine engine, string value, Connection connection, int depth, bool resolve, bool allowSendKeyPassword)
        {
            return ReplaceVariables(engine, value, connection, allowSendKeyPassword);
        }

        /// <summary>
        /// Writes the values of an entry in place of its variables as plain text (a folder's path shown on a page), the
        /// password when asked.
        /// </summary>
        public static string ReplaceVariables(ConnectionEngine engine, string value, Connection connection, int depth = 0, bool showSecret = false)
        {
            return ReplaceVariables(engine, value, connection, VariableContext.Macro, showSecret, true);
        }

        /// <summary>
        /// A copy of the entry whose name, host and description have the entry's values in place of their variables
        /// (the password when asked), for showing it; the entry itself is left as it is.
        /// </summary>
        public static Connection ApplyVariables(ConnectionEngine engine, bool showSecret, bool resolve, Connection connection, int depth = 0)
        {
            Connection copy = connection.Clone(false);
            copy.Name = ReplaceVariables(engine, connection.Name, connection, depth, showSecret);
            copy.Host = ReplaceVariables(engine, connection.Host, connection, depth, showSecret);
            copy.Description = ReplaceVariables(engine, connection.Description, connection, depth, showSecret);
            copy.DescriptionUrl = ReplaceVariables(engine, connection.DescriptionUrl, connection, depth, showSecret);
            return copy;
        }
}
}
