/*
 * Synchronizes VMware virtual machines into connections. CreateConnections opens a SOAP or REST
 * client from the sync connection's host and credentials and fetches the datacenter's machines. It
 * filters them by name and path and has CreateSession clone a template into a VMRC or RDP
 * connection for each one, optionally adding physical group connections. Existing entries are
 * matched by VM id, and UpdateFields later copies name, host, alternate hosts and group from a
 * freshly created connection onto the matched one. ComputeConsoleType must run before
 * CreateSession, which reads the console type it stores.
 */
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.VMware;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.VMwareManagement;
using Daldevel.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;


namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public class VMWareSynchronizer : SynchronizerBase
    {
        private readonly IVMWareSynchronizerExecutionContext vmWareSynchronizerExecutionContext;

        public VMWareSynchronizer(IVMWareSynchronizerExecutionContext synchronizerExecutionContext) : base(synchronizerExecutionContext, SyncConnectionType.VMware)
        {
            this.vmWareSynchronizerExecutionContext = synchronizerExecutionContext;
        }

        /// <summary>
        /// Lists the four fields this synchronizer can update; a new array is built on every read.
        /// </summary>
        public override SyncField[] FieldsToSynchronize => new[]
        {
            new SyncField(SyncConnectionType.VMware, SyncFieldName.SessionName, SyncMatchingField.None, true, false, false),
            new SyncField(SyncConnectionType.VMware, SyncFieldName.Host, SyncMatchingField.None, true, false, false),
            new SyncField(SyncConnectionType.VMware, SyncFieldName.Group, SyncMatchingField.None, false, false, false),
            new SyncField(SyncConnectionType.VMware, SyncFieldName.AlternateHosts, SyncMatchingField.None, true, false, false),
        };
        public override bool SupportIDMatching => true;

        protected override string DebugHeader => "VMWareSyncDescriptor";

        private VMWareConsoleType ComputedConsoleType { get; set; }

        /// <summary>
        /// Two connections count as the same machine when their VMRC VM ids match exactly (ordinal,
        /// case-sensitive), whatever their names or hosts.
        /// </summary>
        public override bool AlreadyExistsInternal(Connection connectionToCheck, Connection checkAgainstConnection)
        {
            return string.Equals(connectionToCheck.VMRC.VMid, checkAgainstConnection.VMRC.VMid, StringComparison.Ordinal);
        }

        public override (Connection[] createdConnections, bool hasError) CreateConnections(Connection connection)
        {
            IVMwareClient client;
            try
            {         
                // Every API mode other than Rest uses the SOAP client.
                if (connection.Sync.VMwareApiMode != VMWareApiMode.Rest)
                {
                    client = new VMwareSoapClient(connection.Sync.Host,connection.Sync.UserName, connection.Sync.Password);
                }
                else
                {
                    client = new VMwareRestClient(connection.Sync.Host, connection.Sync.UserName, connection.Sync.Password);
                }
            }
            catch (Exception ex)
            {
                // A failure to build the client is shown to the user but returned with hasError
                // false.
                vmWareSynchronizerExecutionContext.LogSilentError(ex);
                vmWareSynchronizerExecutionContext.ShowErrorMessage(MsgResources.UnableToConnectToTheVMwareServerPleaseCheckTheApplicationLogs);
                return (Array.Empty<Connection>(), false);
            }

            vmWareSynchronizerExecutionContext.ShowWaitProgress(string.Format(MsgResources.FetchingX, UIResources.lblRemoteMachines.ToLower()), WaitProgressMode.Cancellable);
            // The datacenter id from the sync settings is passed along, and the logger forwards
            // each log level to the execution context.
            var wmWareHostSystem = VMWareHelper.GetVMwareHostSystemFromClient(client, true, connection.Sync.VMWareDatacenterId, new VMWareLogger()
            {
                LogError = (x) => vmWareSynchronizerExecutionContext.LogError(x),
                LogDebug = (x) => vmWareSynchronizerExecutionContext.LogDebug(x),
                LogSilentError = (x) => vmWareSynchronizerExecutionContext.LogSilentError(x),
            });

            var isErrorString = !string.IsNullOrEmpty(wmWareHostSystem.ErrorString);
            if (isErrorString)
            {
                vmWareSynchronizerExecutionContext.LogSilentError(wmWareHostSystem.ErrorString);
            }
           
            // With no machines, an error string on a non-silent sync shows an error and returns
            // hasError true. Otherwise the progress is hidden and an empty result without error is
            // returned, so an empty server is not reported as a failure.
            if (wmWareHostSystem.Machines.ToArray().IsNullOrEmpty())
            {
                if (isErrorString && !connection.Sync.IsSilent)
                {
                    vmWareSynchronizerExecutionContext.ShowErrorMessage(MsgResources.UnableToConnectToTheVMwareServerPleaseCheckTheApplicationLogs);
                    return (Array.Empty<Connection>(), true);
                }
                vmWareSynchronizerExecutionContext.HideProgress();
                return (Array.Empty<Connection>(), false);
            }

            var result = new List<Connection>();
            // One RDP-based template is built per run and cloned for every machine in
            // CreateSession.
            var template = CreateTemplate(connection, false, ConnectionType.RDP);

            // This call must come before the loop, since CreateSession copies ComputedConsoleType
            // into each VMRC connection.
            ComputeConsoleType(connection);

            // Machines whose name matches ExcludeByNameFilter anywhere are dropped, because
            // Regex.IsMatch is unanchored. When group filtering is on, only machines whose path
            // starts with GroupFilter (case-sensitive) are kept. For example, the filter "^test"
            // drops "test-01" but keeps "prod-test".
            foreach (var virtualMachine in wmWareHostSystem.Machines.Where(m => string.IsNullOrEmpty(connection.Sync.ExcludeByNameFilter) || !Regex.IsMatch(m.Name, connection.Sync.ExcludeByNameFilter)))
            {
                if (!connection.Sync.GroupFilteringEnabled || virtualMachine.Path.StartsWith(connection.Sync.GroupFilter, StringComparison.Ordinal))
                {
                    var currentConnection = CreateSession(virtualMachine, connection, template);
                    if (currentConnection != null)
                    {
                        result.Add(currentConnection);
                    }
                }
            }


            // Physical group connections are added for the created machines unless virtual groups
            // are both requested and allowed by the context.
            if (!connection.Sync.CreateVirtualGroups || !vmWareSynchronizerExecutionContext.AllowVirtualGroups)
            {
                result.AddRange(CreatePhysicalGroupConnections(connection, result));
            }

            vmWareSynchronizerExecutionContext.HideProgress();

            return (result.ToArray(), false);
        }

        /// <summary>
        /// Starts from the base result and sets changed whenever the name, host or alternate-host
        /// field needs an update. The single AlternateHosts string is passed on as a one-element
        /// list.
        /// </summary>
        public override bool UpdateFields(Connection syncConnection, Connection matchingConnection, Connection createdConnection, SyncField[] fieldsToSynchronize)
        {
            var changed = base.UpdateFields(syncConnection, matchingConnection, createdConnection, fieldsToSynchronize);

            if (NeedsUpdate(matchingConnection, SyncFieldName.SessionName, fieldsToSynchronize, createdConnection.Name))
            {
                SetSessionName(matchingConnection, fieldsToSynchronize, createdConnection.Name);
                changed = true;
            }

            if (NeedsUpdate(matchingConnection, SyncFieldName.Host, fieldsToSynchronize, createdConnection.Host))
            {
                SetHost(syncConnection, matchingConnection, fieldsToSynchronize, createdConnection.Host, false);
                changed = true;
            }

            if (NeedsUpdate(matchingConnection, SyncFieldName.AlternateHosts, fieldsToSynchronize, createdConnection.AlternateHosts))
            {
                SetAlternateHosts(matchingConnection, fieldsToSynchronize, new List<string> { createdConnection.AlternateHosts });
                changed = true;
            }

            // The group is compared when the Group field is enabled or a destination group is set.
            // The existing group is read as a semicolon-separated list and is replaced only if no
            // entry equals the new group exactly. "A;B" stays when the new group is "B", but
            // becomes "C" when it is "C", dropping both entries.
            var groupField = fieldsToSynchronize.FirstOrDefault(f=>f.Field==SyncFieldName.Group);
            if ((groupField != null && groupField.Enabled) ||
                !string.IsNullOrEmpty(syncConnection.Sync.DestinationGroup))
            {
                if (matchingConnection.Group.Split(Separators.SEMICOLON).All(g => !g.Equals(createdConnection.Group, StringComparison.Ordinal)))
                {
                    matchingConnection.Group = createdConnection.Group;
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Only a non-empty sync host is required before a sync can start.
        /// </summary>
        public override bool ValidatePreSyncParameters(Connection connection)
        {
            if (string.IsNullOrEmpty(connection.Sync.Host))
            {
                return false;
            }

            return true;
        }

        private void ComputeConsoleType(Connection syncConnection)
        {
            ComputedConsoleType = vmWareSynchronizerExecutionContext.GetVMWareConsoleType(syncConnection);
        }

        /// <summary>
        /// Returns null when there is no template, when an RDP machine needs an IP it lacks, or
        /// when any exception other than NotImplementedException occurs (logged at debug level).
        /// CreateConnections drops such machines, while NotImplementedException propagates to its
        /// caller.
        /// </summary>
        private Connection CreateSession(VMwareVirtualMachine virtualMachine, Connection syncConnection,Connection template)
        {
            try
            {
                if (template == null)
                {
                    return null;
                }

                var newConnection = template.Clone(false, true);
                var syncFieldsToSynchronize = GetFieldsToSynchronize(syncConnection.Sync.Fields);
                var destinationGroup = syncConnection.Sync.DestinationGroup;

                // The destination group is built in layers: the VM path when groups are created,
                // then the VM name when the template is a synchronizer group, joined by
                // backslashes. For example, destination "VMs", path "DC1\Lab" and name "web01"
                // give "VMs\DC1\Lab\web01". The Trim in SetBasicSettings' argument strips leading
                // or trailing backslashes.
                if (GetCreateGroups(syncConnection, syncFieldsToSynchronize))
                {
                    if (string.IsNullOrEmpty(destinationGroup))
                    {
                        destinationGroup = virtualMachine.Path;
                    }
                    else
                    {
                        destinationGroup = destinationGroup + "\\" + virtualMachine.Path;
                    }
                }

                if (newConnection.ConnectionType == ConnectionType.SynchronizerGroup)
                {
                    if (string.IsNullOrEmpty(destinationGroup))
                    {
                        destinationGroup = virtualMachine.Name;
                    }
                    else
                    {
                        destinationGroup = destinationGroup + "\\" + virtualMachine.Name;
                    }
                }

                SetBasicSettings(syncConnection, newConnection, virtualMachine.Name, virtualMachine.VMid, destinationGroup.Trim('\\'));

                // A template ID changes the Default case. With one, the template's connection type
                // is kept and only the host is set: the VM name when the host source is Manual,
                // the sync host otherwise. Without one, Default is handled like VMRC.
                var hasTemplateID = !string.IsNullOrEmpty(syncConnection.Sync.TemplateID);

                switch (syncConnection.Sync.VMWareConnectionType)
                {
                    case VMWareSyncConnectionType.Default when hasTemplateID:
                        SetHost(syncConnection, newConnection, syncFieldsToSynchronize,
                            syncConnection.Sync.HostSource == SyncHostSource.Manual ? virtualMachine.Name : syncConnection.Sync.Host,true);
                        break;

                    case VMWareSyncConnectionType.Default:
                    case VMWareSyncConnectionType.VMRC:
                        newConnection.ConnectionType = ConnectionType.VMRC;
                        // Without a template, credential settings are copied from the stored
                        // configuration of the sync connection, and its host user name and
                        // password become the VMRC credentials. If that configuration is not
                        // found, they stay as cloned.
                        if (!hasTemplateID)
                        {
                            var configuration = vmWareSynchronizerExecutionContext.FindConnection(syncConnection.ID);
                            if (configuration != null)
                            {
                                newConnection.CredentialRepositoryID = configuration.CredentialRepositoryID;
                                newConnection.CredentialConnectionID = configuration.CredentialConnectionID;
                                newConnection.CredentialDynamicDescription = configuration.CredentialDynamicDescription;
                                newConnection.CredentialConnectionGroup = configuration.CredentialConnectionGroup;
                                newConnection.CredentialDynamicValue = configuration.CredentialDynamicValue;
                                newConnection.CredentialPrivateVaultSearchString = configuration.CredentialPrivateVaultSearchString;

                                newConnection.VMRC.UserName = configuration.HostUserName;
                                newConnection.VMRC.Password = configuration.HostPassword;
                            }
                        }
                        // VMRC connections all point at the sync host and select the machine
                        // through VMName and VMid, which AlreadyExistsInternal later matches on.
                        SetVMRCHost(newConnection, syncFieldsToSynchronize, syncConnection.Sync.Host);
                        newConnection.VMRC.VMName = virtualMachine.Name;
                        newConnection.VMRC.VMid = virtualMachine.VMid;
                        newConnection.VMRC.VMWareConsole = this.ComputedConsoleType;
                        newConnection.VMRC.VMPathAndFile = string.Empty;
                        break;

                    case VMWareSyncConnectionType.RdpDefault:
                        // An RDPConfigured template keeps its type; any other type becomes plain
                        // RDP.
                        if (newConnection.ConnectionType != ConnectionType.RDPConfigured)
                        {
                            newConnection.ConnectionType = ConnectionType.RDP;
                        }

                        // When the host comes from the default adapter or IP addresses are
                        // requested, a machine without a primary IP is skipped entirely. Otherwise
                        // the VM name is used as the host.
                        if (syncConnection.Sync.HostSource == SyncHostSource.DefaultAdapter || syncConnection.Sync.UseIPAddress)
                        {
                            if (string.IsNullOrWhiteSpace(virtualMachine.PrimaryIpAddress))
                            {
                                return null;
                            }

                            SetHost(syncConnection, newConnection, syncFieldsToSynchronize, virtualMachine.PrimaryIpAddress.NullToEmpty(), true);

                            if (!virtualMachine.AlternateIpAddresses.IsNullOrEmpty())
                            {
                                SetAlternateHosts(newConnection, syncFieldsToSynchronize, virtualMachine.AlternateIpAddresses);
                            }
                        }
                        else
                        {
                            SetHost(syncConnection, newConnection, syncFieldsToSynchronize, virtualMachine.Name, true);
                        }

                        break;
                }

                // Any other VMWareSyncConnectionType value matches no case, and the clone is
                // returned with only the basic settings.
                return newConnection;
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                vmWareSynchronizerExecutionContext.LogDebug(ex);
            }

            return null;
        }
    }
}
