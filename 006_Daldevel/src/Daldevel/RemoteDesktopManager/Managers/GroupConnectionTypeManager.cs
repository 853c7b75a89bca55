using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class GroupConnectionTypeManager
    {
        private static readonly GroupConnectionTypeDescriptor[] descriptors = Enum.GetValues<GroupConnectionType>()
            .Where(t => t != GroupConnectionType.Unknown)
            .Select(t => new GroupConnectionTypeDescriptor(t))
            .ToArray();

        public static bool LegacyImage { get; private set; }

        /// <summary>
        /// The kinds of folder: one for each kind but the unknown one.
        /// </summary>
        public static GroupConnectionTypeDescriptor[] Descriptors => descriptors.ToArray();

        public static GroupConnectionTypeDescriptor Find(GroupConnectionType connectionType, string connectionSubType)
        {
            return descriptors.FirstOrDefault(d => d.ConnectionType == connectionType && string.Equals(d.SubType ?? string.Empty, connectionSubType ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The folders that hold the entry, from the nearest (its own folder) to the root; a folder missing from the
        /// engine is skipped.
        /// </summary>
        public static Connection[] GetInheritedGroups(ConnectionEngine engine, Connection connection)
        {
            var groups = new System.Collections.Generic.List<Connection>();
            var path = connection.IsGroupType() ? connection.ParentGroupName : connection.Group;

            while (!string.IsNullOrEmpty(path))
            {
                var group = engine.Connections.Find(c => c.IsGroupType() && c.Group == path);
                if (group != null)
                {
                    groups.Add(group);
                }

                path = path.Contains('\\') ? path.Substring(0, path.LastIndexOf('\\')) : null;
            }

            return groups.ToArray();
        }

        public static string GetHost(Connection connection) => connection.Host;

        public static string GetHostDomain(Connection connection) => connection.HostDomain;

        public static string GetHostPassword(Connection connection) => connection.HostPassword;

        public static string GetHostUserName(Connection connection) => connection.HostUserName;

        /// <summary>
        /// A folder has no port of its own: its host is written as it was given (with the port, when one was).
        /// </summary>
        public static string GetHostWithPort(Connection connection) => connection.Host;

        public static string GetTypeID(GroupConnectionType connectionType, string connectionSubType)
        {
            return "Group" + connectionType + connectionSubType;
        }

        /// <summary>
        /// Folders show the image of older versions.
        /// </summary>
        public static void UseLegacyImage()
        {
            LegacyImage = true;
        }

        public static bool IsSupported(GroupDetails groupDetails) => Find(groupDetails.GroupType, groupDetails.ConnectionSubType) != null;

        public static DataConnectionString GetConnectionString(ConnectionEngine engine, Connection connection) => connection.Credentials.ConnectionString;

        public static void SetConnectionString(Connection connection, DataConnectionString connectionString) => connection.Credentials.ConnectionString = connectionString;

        public static void SetHost(Connection connection, string host) => connection.Host = host;

        public static void SetHostWithPort(Connection connection, string host) => connection.Host = host;

        public static void SetHostDomain(Connection connection, string domain) => connection.HostDomain = domain;

        public static bool SetHostPassword(Connection connection, string password)
        {
            connection.HostPassword = password;
            return true;
        }

        public static void SetHostUserName(Connection connection, string userName) => connection.HostUserName = userName;

        /// <summary>
        /// Another folder entry with the same path is already in the engine (also a new one not saved yet, when asked).
        /// </summary>
        public static bool IsDuplicate(ConnectionEngine engine, Connection connection, bool validateTemp = false)
        {
            return engine.Connections.Exists(c => c.ID != connection.ID && c.ConnectionType == connection.ConnectionType && string.Equals(c.Group, connection.Group, StringComparison.OrdinalIgnoreCase));
        }
    }
}
