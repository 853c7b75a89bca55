using Core.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ActiveDirectoryManager = Daldevel.RemoteDesktopManager.Managers.ActiveDirectoryManager;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    /// <summary>
    /// Makes an RDP entry of each computer of an Active Directory domain, read over LDAP from the domain controller
    /// that the synchronizer entry names; the entries are matched by the computer's distinguished name and go in the
    /// folders of the computer's organizational units when the Group field is on.
    /// </summary>
    public class ActiveDirectorySynchronizer(ISynchronizerExecutionContext context) : HostSynchronizerBase(context, SyncConnectionType.ActiveDirectory)
    {
        public override bool ValidatePreSyncParameters(Connection connection)
        {
            if (string.IsNullOrEmpty(connection.Sync.Host))
            {
                LogDebug(nameof(ValidatePreSyncParameters), "no domain controller");
                return false;
            }

            return true;
        }

        public override (Connection[] createdConnections, bool hasError) CreateConnections(Connection syncConnection)
        {
            if (!ActiveDirectoryManager.Connect(syncConnection))
            {
                return (Array.Empty<Connection>(), true);
            }

            var sync = syncConnection.Sync;
            var ldapDomain = ActiveDirectoryManager.GetSyncConsoleLDAPHost(sync.DomainControllerSelection, sync.Host, sync.ActiveDirectoryIsLDAPS, sync.ActiveDirectoryLDAPSCustomPort, string.Empty);
            var (computers, success) = ActiveDirectoryManager.GetDomainComputers(ldapDomain, null);
            if (!success)
            {
                return (Array.Empty<Connection>(), true);
            }

            var fields = GetFieldsToSynchronize(sync.Fields);
            var connections = new List<Connection>();
            foreach (var computer in computers.Where(c => string.IsNullOrEmpty(sync.ExcludeByNameFilter) || !Regex.IsMatch(c.Name, sync.ExcludeByNameFilter)))
            {
                var connection = CreateHostConnection(syncConnection, fields, ConnectionType.RDPConfigured, computer.Name, computer.DistinguishedName, GetOrganizationalUnits(computer), computer.DnsHostName ?? computer.Name);
                if (connection == null)
                {
                    continue;
                }

                connection.Description = computer.Description;
                connections.Add(connection);
            }

            connections.AddRange(CreatePhysicalGroupConnections(syncConnection, connections));
            return (connections.ToArray(), false);
        }

        /// <summary>
        /// The organizational units that hold the computer, outermost first ("CN=web,OU=Web,OU=Servers,DC=..." gives Servers, Web).
        /// </summary>
        private static IEnumerable<string> GetOrganizationalUnits(ActiveDirectoryComputer computer)
        {
            return computer.DistinguishedName.Split(',')
                .Select(p => p.Trim())
                .Where(p => p.StartsWith("OU=", StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Substring(3))
                .Reverse();
        }
    }
}
