/*
 * Keeps a static registry of VPN type descriptors and the openers they create, and opens and
 * closes VPNs for connection entries by matching an entry's VPN application and subtype to an
 * opener. OpenVPN checks execute permissions, prepares credentials and an optional dynamic port,
 * calls the opener, and then records shared group use, waits for the tunnel and may start a
 * per-minute auto-close timer. CloseVPN reverses this: a shared group is really closed only when
 * its last user releases it, and on success the matching timers are removed and the engine may go
 * back online. Other helpers resolve VPN settings, linked entries and credentials that an entry
 * inherits from its parent groups, walking the inherited group array from its last index to its
 * first. All state is static and shared by every caller, including the timers' callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.VPNOpeners;
using System.Text.RegularExpressions;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Business.VPNTypeDescriptors;
using System.Windows.Forms;
using Daldevel.Utils;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.AvaloniaUI.Desktop.Views;
using Daldevel.RemoteDesktopManager.Desktop.ViewModels.VPN;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.AvaloniaUI.Desktop;
using Daldevel.RemoteDesktopManager.AvaloniaUI;
using Daldevel.RemoteDesktopManager.Desktop.AvaloniaUI.ManagerAvalonia.VPN;
using Daldevel.RemoteDesktopManager.Business.DataSources;


namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class VPNManager
    {

        /// <summary>
        /// Filled by RegisterDescriptor in registration order; Find returns the first match, so
        /// earlier registrations win for the same application and subtype.
        /// </summary>
        private static readonly List<VPNTypeDescriptor> descriptors = new List<VPNTypeDescriptor>();
        /// <summary>
        /// Holds only the non-null openers produced by registered descriptors, so its length and
        /// order need not match the descriptors list.
        /// </summary>
        private static readonly List<VPNOpener> openers = new List<VPNOpener>();

        /// <summary>
        /// Live auto-close timers, one per successful OpenVPN whose entry has a positive
        /// CloseConnectionAfterTime; entries are removed by a successful CloseVPN or by a Cancel
        /// answer in the timer's own tick.
        /// </summary>
        private static readonly List<VPNAutoCloseTimerInfo> vpnAutoCloseTimerInfoList
            = new List<VPNAutoCloseTimerInfo>();

        /// <summary>
        /// Reference-counted entries for VPNs opened under a group name, found by exact name
        /// through GetVpnGroupInfo.
        /// </summary>
        private static readonly List<VPNGroupInfo> vpnGroupInfos = new List<VPNGroupInfo>();

        /// <summary>
        /// Nesting depth changed by BeginUpdate and EndUpdate; EndUpdate keeps it from going below
        /// zero.
        /// </summary>
        private static int beginUpdate;

        /// <summary>
        /// Counts whole minutes since a VPN opened and asks the user to close it once its
        /// configured limit is reached.
        /// </summary>
        private sealed class VPNAutoCloseTimerInfo
        {

            /// <summary>
            /// Engine passed back to CloseVPN when the user confirms the close.
            /// </summary>
            private readonly ConnectionEngine engine;

            /// <summary>
            /// Set to null by Clear, which makes Start do nothing afterwards.
            /// </summary>
            private System.Timers.Timer timer;

            /// <summary>
            /// The timer is created disabled with a 60000 ms interval, so each Elapsed event stands
            /// for one minute; Start must be called to begin counting.
            /// </summary>
            public VPNAutoCloseTimerInfo(ConnectionEngine engine, Connection connection)
            {
                this.engine = engine;

                this.timer = new System.Timers.Timer();
                this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.VPNAutoCloseTimerInfo_Tick);
                this.timer.Interval = 60000;
                this.timer.Enabled = false;
                this.VPNConnection = connection;
            }

            public int MinutesElapsed { get; set; }
            public Connection VPNConnection { get; private set; }

            /// <summary>
            /// Stops and disposes the timer and drops the connection; the instance cannot be
            /// restarted after this.
            /// </summary>
            public void Clear()
            {
                this.timer.Enabled = false;
                this.timer.Dispose();
                this.timer = null;
                this.VPNConnection = null;
            }

            public void Start()
            {
                if (this.timer == null)
                    return;

                this.timer.Enabled = true;
            }

            /// <summary>
            /// Raised by System.Timers.Timer, so it runs on a thread-pool thread rather than the
            /// caller's. With CloseConnectionAfterTime 30, ticks 1 to 29 return early and the 30th
            /// stops the timer and shows the confirmation.
            /// </summary>
            private void VPNAutoCloseTimerInfo_Tick(object sender, EventArgs eventArgs)
            {
                this.MinutesElapsed++;

                if (this.VPNConnection.VPN.CloseConnectionAfterTime > this.MinutesElapsed)
                    return;

                // Stopping the timer first keeps further ticks from stacking confirmations while
                // the dialog is open.
                this.timer.Enabled = false;

                try
                {
                    switch (UIService.ShowVPNAutocloseConfirmation(this.VPNConnection))
                    {
                        case DialogResult.OK:
                            // A forced close skips the group reference count; on success CloseVPN
                            // also removes and clears this timer through its ID match.
                            VPNManager.CloseVPN(this.engine, this.VPNConnection, true);
                            break;
                        // None restarts the count, so the prompt comes back after another full
                        // CloseConnectionAfterTime minutes.
                        case DialogResult.None:
                            this.MinutesElapsed = 0;
                            this.timer.Enabled = true;
                            break;
                        // Cancel stops auto-close for this open VPN for good by dropping and
                        // disposing the timer.
                        case DialogResult.Cancel:
                            vpnAutoCloseTimerInfoList.Remove(this);
                            this.Clear();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the dialog or the close are logged silently so they do not
                    // escape the timer's thread.
                    LogManager.LogSilentError(ex);
                }
                 
            }
        }

        /// <summary>
        /// Reference count for a VPN opened under a group name; created with Count 1 by the first
        /// open and keeping that first open's VpnResult.
        /// </summary>
        private sealed class VPNGroupInfo
        {
            public VPNGroupInfo(string name, VpnResult vpnResult)
            {
                this.Name = name;
                this.Count = 1;
                this.VpnResult = vpnResult;
            }
            public int Count { get; set; }
            public string Name { get; private set; }
            public VpnResult VpnResult { get; private set; }
        }

        /// <summary>
        /// Registers each built-in descriptor once; RegisterDescriptor also creates and stores each
        /// descriptor's opener, so this order decides which one Find and FindOpener return when two
        /// match.
        /// </summary>
        static VPNManager()
        {
            #region Register VPNTypeDescriptor

            VPNManager.RegisterDescriptor(new ExistingSessionVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ExistingGatewayVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new JumpHostVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ExistingSSHVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ExistingProxyTunnelVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ExistingAzureBastionVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new MicrosoftVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new CustomVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new CustomPowerShellVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new CiscoVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new SonicWallVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new AzureBastionVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new AppleVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new DaldevelGatewayVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new NativeSshVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ProxyTunnelVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new VPNLinkTypeDescriptor());
            VPNManager.RegisterDescriptor(new TunnelblickVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new RDPGatewayVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ExistingDaldevelGatewayTunnelVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ExistingCyberArkPSMProxyVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new ExistingCyberArkSIAVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new TailscaleVPNTypeDescriptor());
            // Registers a built-in add-on descriptor wrapping its opener, in the same list as the
            // other descriptors.
            VPNManager.RegisterDescriptor(new AddOnVPNTypeDescriptor(new OpenVPNConnectAddOnOpener()));

            VPNManager.RegisterDescriptor(new InheritedVPNTypeDescriptor());
            VPNManager.RegisterDescriptor(new SSHGatewayVPNTypeDescriptor());

            #endregion
        }

        /// <summary>
        /// Returns a new array on every read, so callers cannot add to or remove from the registry
        /// through it.
        /// </summary>
        public static VPNTypeDescriptor[] Descriptors
        {
            get
            {
                return descriptors.ToArray();
            }
        }

        /// <summary>
        /// Public, replaceable list of data source IDs paired with VPN connections; the setter
        /// swaps the whole list instance for all callers.
        /// </summary>
        private static List<KeyValuePair<Guid, Connection>> openedVpnConnectionsWithLinkedDataSourceIDs = new List<KeyValuePair<Guid, Connection>>();
        public static List<KeyValuePair<Guid, Connection>> OpenedVpnConnectionsWithLinkedDataSourceIDs
        {
            get => openedVpnConnectionsWithLinkedDataSourceIDs;
            set => openedVpnConnectionsWithLinkedDataSourceIDs = value;
        }

        /// <summary>
        /// Public, replaceable list of data source IDs; the setter swaps the whole list instance
        /// for all callers.
        /// </summary>
        private static List<Guid> vpnOpenedOnFirstConnectDataSourceIDs = new List<Guid>();
        public static List<Guid> VpnOpenedOnFirstConnectDataSourceIDs
        {
            get => vpnOpenedOnFirstConnectDataSourceIDs;
            set => vpnOpenedOnFirstConnectDataSourceIDs = value;
        }

        /// <summary>
        /// Counts one more user of an already opened VPN group and returns that group's stored
        /// VpnResult; returns null if the entry is null, has no group name, or no open group has
        /// that name. Reads connection.VPN without a null check.
        /// </summary>
        public static VpnResult AddVPNGroupInfoAfterPing(Connection connection)
        {
            if (connection == null || string.IsNullOrEmpty(connection.VPN.VPNGroupName))
                return null;
            var result = VPNManager.GetVpnGroupInfo(connection.VPN.VPNGroupName);

            if (result == null)
                return null;

            // Incrementing here means a matching CloseVPN call is needed later before the group is
            // really closed.
            result.Count++;

            return result.VpnResult;
        }

        /// <summary>
        /// Copies into the entry the VPN settings of the first inherited group, from the last array
        /// index down, whose mode is not Inherited; if every group inherits, the entry is left
        /// unchanged.
        /// </summary>
        public static void ApplyInheritedVPN(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var inheritedGroups = GroupConnectionTypeManager.GetInheritedGroups(engine, connection);

            //We reverse the collection in order to go from the parent to child
            for (int i = inheritedGroups.Length - 1; i >= 0; i--)
            {
                // Walking from the last index stops at the nearest group that defines its own VPN.
                var group = inheritedGroups[i];

                if (group.VPN.Mode != VPNMode.Inherited)
                {
                    // Clones so that later edits to the entry do not change the group's settings.
                    connection.VPN = group.VPN.Clone();
                    // SSH gateway and proxy tunnel VPNs also rely on the group's terminal or proxy
                    // tunnel settings, so those are cloned along with the VPN.
                    if (group.VPN.Application == VPNApplication.SSHGateway)
                        connection.Terminal = group.Terminal.Clone();
                    if (group.VPN.Application == VPNApplication.ProxyTunnel)
                        connection.ProxyTunnel = group.ProxyTunnel.Clone();
                    break;
                }
            }
        }

        /// <summary>
        /// Only raises the nesting counter; pair each call with EndUpdate.
        /// </summary>
        public static void BeginUpdate()
        {
            VPNManager.beginUpdate++;
        }

        /// <summary>
        /// Close the specify VPN.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="connection"></param>
        /// <param name="forceClose"></param>
        /// <returns>True if the vpn was successfully closed.</returns>
        public static bool CloseVPN(ConnectionEngine engine, Connection connection, bool forceClose = false, string vpnProfileName = "")
        {
            // The VPN settings come from the entry itself; this overload is given a Connection
            // rather than a VpnResult.
            if (connection == null)
                return false;

            {
                EngineCurrencyManager.AssertNotNull(ref engine);

                var vpnConnection = connection.VPN;

                // Group reference counting: with three entries sharing group "A" the count is 3,
                // the first two closes drop it to 2 and then 1 and return true, and the third
                // removes the entry and really closes. forceClose skips counting and always
                // closes.
                if (!string.IsNullOrEmpty(vpnConnection.VPNGroupName))
                {
                    //Find opened VPNGroup
                    var vpnGroupInfo = VPNManager.GetVpnGroupInfo(vpnConnection.VPNGroupName);

                    //If the vpn is not opened, we ignore
                    if (vpnGroupInfo == null && !forceClose)
                        return true;

                    //if we use that VPN on more than 1 module we decrement the counter but we dont close it.
                    if (vpnGroupInfo != null && vpnGroupInfo.Count > 1 && !forceClose)
                    {
                        // Returning true reports success although the VPN stays open for the other
                        // users.
                        vpnGroupInfo.Count--;
                        return true;
                    }

                    //Count <= 1 so we continue to vpn close
                    VPNManager.vpnGroupInfos.Remove(vpnGroupInfo);
                }

                // The opener is found by the entry's own application and subtype; with none
                // registered the method returns false after any group entry has already been
                // removed.
                var opener = VPNManager.FindOpener(vpnConnection.Application, vpnConnection.ApplicationSubType);

                if (opener == null)
                    return false;

                BeforeVpnClose(engine, connection);

                var args = new VPNAddOnCloseParameters();
                args.Engine = engine;
                args.Session = connection;
                // Add-on properties go through variable replacement with the entry as context
                // before the opener sees them.
                args.Parameters = engine.ReplaceVariables(connection.VPN.AddOn.Properties, connection, recursiveLevel: 0, isEscapeVariableEnabled: true, resolveFullTree: true);
                args.VPNName = vpnConnection.Name;
                args.VPNProfileName = vpnProfileName;
                
                // The opener decides success; logging, timer cleanup, going back online and
                // AfterVpnClose happen only when it returns true.
                var isCloseSuccess = opener.Close(args);

                if (isCloseSuccess)
                {
                    LogManager.LogVPNClosed(engine, connection, connection);

                    //Clear Timer
                    for (int i = vpnAutoCloseTimerInfoList.Count - 1; i >= 0; i--)
                    {
                        // The loop runs from the end so that removing an item does not shift the
                        // ones still to be checked; every timer for this entry's ID is removed and
                        // disposed.
                        var timerInfo = vpnAutoCloseTimerInfoList[i];
                        if (timerInfo.VPNConnection.ID == connection.ID)
                        {
                            vpnAutoCloseTimerInfoList.Remove(timerInfo);
                            timerInfo.Clear();
                        }
                    }

                    // Going back online is delayed by GoOnlineOnDisconnectDelay seconds, for
                    // example 5 gives Task.Delay(5000), and is then marshalled through
                    // ThreadManager.Invoke because the continuation runs off the calling thread.
                    if (engine.IsOffline && vpnConnection.GoOnlineOnDisconnect)
                    {
                        Task.Delay(vpnConnection.GoOnlineOnDisconnectDelay * 1000).ContinueWith(x => ThreadManager.Invoke(() =>
                        {
                            OfflineManager.GoOnline(engine);
                        }));
                    }

                    AfterVpnClose(connection);
                }

                return isCloseSuccess;
            }
        }

        /// <summary>
        /// Closes a VPN described by an open result. vpnResult.VPNConnection may be null: then
        /// group counting is skipped and null-conditional reads keep the add-on parameters and
        /// online check from dereferencing it.
        /// </summary>
        public static bool CloseVPN(ConnectionEngine engine, VpnResult vpnResult, bool forceClose = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            {
                // The opener is found from the result's application and subtype before any group
                // counting, so a missing opener leaves the group count unchanged.
                var opener = VPNManager.FindOpener(vpnResult.Application, vpnResult.ApplicationSubType);

                if (opener == null)
                    return false;

                // Same group reference counting as the Connection overload, keyed on the VPN
                // connection's group name.
                var vpnConnection = vpnResult.VPNConnection;

                if (vpnConnection != null && !string.IsNullOrEmpty(vpnConnection.VPN.VPNGroupName))
                {
                    //Find opened VPNGroup
                    var vpnGroupInfo = VPNManager.GetVpnGroupInfo(vpnConnection.VPN.VPNGroupName);

                    //If the vpn is not opened, we ignore
                    if (vpnGroupInfo == null && !forceClose)
                        return true;

                    //if we use that VPN on more than 1 module we decrement the counter but we dont close it.
                    if (vpnGroupInfo != null && vpnGroupInfo.Count > 1 && !forceClose)
                    {
                        vpnGroupInfo.Count--;
                        return true;
                    }

                    //Count <= 1 so we continue to vpn close
                    VPNManager.vpnGroupInfos.Remove(vpnGroupInfo);
                }

                BeforeVpnClose(engine, vpnConnection);

                var args = new VPNAddOnCloseParameters();
                args.Engine = engine;
                args.Session = vpnConnection;
                args.Parameters = engine.ReplaceVariables(vpnConnection?.VPN.AddOn.Properties, vpnConnection, recursiveLevel: 0, isEscapeVariableEnabled: true, resolveFullTree: true);
                // The VPN and profile names come from the result, not from an argument as in the
                // other overload.
                args.VPNName = vpnResult.Name;
                args.VPNProfileName = vpnResult.VPNProfileName;

                var isCloseSuccess = opener.Close(args);

                if (isCloseSuccess)
                {
                    // Logged against the result's Owner, with the VPN connection as the second
                    // entry.
                    LogManager.LogVPNClosed(engine, vpnResult.Owner, vpnConnection);

                    //Clear Timer
                    for (int i = vpnAutoCloseTimerInfoList.Count - 1; i >= 0; i--)
                    {
                        var timerInfo = vpnAutoCloseTimerInfoList[i];
                        // Timers are matched on the result's Owner ID and only when a VPN
                        // connection exists, iterating backward so removals do not skip entries.
                        if (vpnConnection != null && timerInfo.VPNConnection.ID == vpnResult.Owner.ID)
                        {
                            vpnAutoCloseTimerInfoList.Remove(timerInfo);
                            timerInfo.Clear();
                        }
                    }

                    // Unlike the Connection overload, this goes online at once with no delay and
                    // no UI-thread marshalling.
                    if (engine.IsOffline && vpnConnection?.VPN.GoOnlineOnDisconnect == true)
                    {
                        OfflineManager.GoOnline(engine);
                    }
                }

                // Called whether or not the close succeeded.
                AfterVpnClose(vpnConnection);

                return isCloseSuccess;
            }
        }

        /// <summary>
        /// Decrements the nesting counter and clamps it at zero, so an unmatched EndUpdate leaves
        /// it at 0 rather than -1.
        /// </summary>
        public static void EndUpdate()
        {
            VPNManager.beginUpdate--;

            if (VPNManager.beginUpdate < 1)
                VPNManager.beginUpdate = 0;
        }

        /// <summary>
        /// Linear search over registered descriptors; the subtypes are compared after NullToEmpty
        /// on both sides, and the first descriptor with the same application and subtype wins. The
        /// engine argument is not read here.
        /// </summary>
        public static VPNTypeDescriptor Find(ConnectionEngine engine, VPNApplication vpnApplication, string applicationSubType)
        {
            foreach (var descriptor in VPNManager.descriptors)
            {
                if (descriptor.Application == vpnApplication
                    && descriptor.ApplicationSubType.NullToEmpty() == applicationSubType.NullToEmpty())
                {
                    return descriptor;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects distinct non-empty group names in first-seen order; null or empty input gives
        /// an empty array. For entries with groups "A", "", "A", "B" the result is ["A", "B"]. Each
        /// connection's VPN is read without a null check.
        /// </summary>
        public static string[] GetAllVPNGroupName(Connection[] connections)
        {
            if (ArrayUtils.IsNullOrEmpty(connections))
                return new string[0];

            var vpnGroupNames = new List<string>();

            foreach (var connection in connections)
            {
                var vpnGroupName = connection.VPN.VPNGroupName;

                if (string.IsNullOrEmpty(vpnGroupName))
                    continue;

                // A linear Exists check keeps duplicates out, with exact case-sensitive string
                // comparison.
                if (vpnGroupNames.Exists(s => s == vpnGroupName))
                    continue;

                vpnGroupNames.Add(vpnGroupName);
            }

            return vpnGroupNames.ToArray();
        }

        /// <summary>
        /// Returns the entry's configured gateway ID unless the entry asks to prompt among
        /// alternates and lists at least one; then the user picks from a dialog and null means
        /// cancelled or nothing found.
        /// </summary>
        public static string GetDaldevelGatewayIDFromSettings(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var gateway = connection.VPN.DaldevelGatewayID;
            if (connection.VPN.DaldevelGatewayPromptAlternateList && connection.VPN.DaldevelGatewayAlternateIDs.Length > 0 )
            {
                var gateways = DaldevelGatewayManager.GetSelectableGateways(engine)
                    .ToList();

                // No selectable gateways at all shows an error and returns null instead of the
                // configured ID.
                if (gateways.Count < 1)
                {
                    UIService.ShowErrorMessage(MsgResources.NoGatewaysWereFound);
                    return null;
                }

                // get the opened gateway dropdown index
                if(gateway == DaldevelGatewaySubDataSource.DEFAULT_GATEWAY_ID.ToString())
                {
                    // When the configured ID is the default-gateway constant, it is replaced by
                    // the ID of the gateway flagged IsDefault so that it can match the real
                    // gateway list below.
                    DaldevelGateway gatewayResult = gateways.FirstOrDefault(p => p?.IsDefault == true);
                    if (gatewayResult != null)
                        gateway = gatewayResult.ID.ToString();
                }
                
                // get the selectable gateways that exist in the connection.VPN.DaldevelGatewayAlternateIDs
                var promptWithListIDs = new List<string> { gateway };
                // The offered choices are the configured gateway plus the alternates, kept only
                // where they match a selectable gateway by ID string.
                promptWithListIDs.AddRange(connection.VPN.DaldevelGatewayAlternateIDs);
                var filteredGateways = new List<DaldevelGateway>();
                filteredGateways.AddRange(gateways.Where(gateway => promptWithListIDs.Contains(gateway.ID.ToString())));

                var (dialogResult, gatewayIDs) = UIService.ShowSelectDaldevelGatewayAlternates(engine, filteredGateways, new string[] { }, includeAdvancedColumns: true, highlightDefault: false );
                // Only the first selected ID is used; any result other than OK returns null.
                gateway = dialogResult == DialogResult.OK ? gatewayIDs.FirstOrDefault() : null;
            }

            return gateway;
        }

        /// <summary>
        /// Finds the entry that the VPN links to, such as an existing session, gateway or link
        /// target, according to the VPN application. Other applications give null, as does a
        /// missing ID through FindConnection.
        /// </summary>
        public static Connection GetInheritedVPNConnection(ConnectionEngine engine, Connection connection, Connection[] inheritedGroups = null)
        {
            if (connection == null)
                return null;

            EngineCurrencyManager.AssertNotNull(ref engine);

            switch (connection.VPN.Application)
            {
                case VPNApplication.JumpHost:
                case VPNApplication.NativeSSH:
                case VPNApplication.ExistingSession:
                    {
                        // Jump host, native SSH and existing-session VPNs all store their link in
                        // ExistingSessionID.
                        return engine.FindConnection(connection.VPN.ExistingSessionID);
                    }
                case VPNApplication.ExistingGateway:
                    {
                        return engine.FindConnection(connection.VPN.ExistingGatewayID);
                    }
                case VPNApplication.DaldevelGateway:
                    {
                        return engine.FindConnection(connection.VPN.ExistingSessionID);
                    }
                case VPNApplication.VPNLink:
                    {
                        return engine.FindConnection(connection.VPN.VPNLinkWindowsID);
                    }
                case VPNApplication.Inherited:
                    {
                        // Callers that already hold the inherited groups can pass them to skip
                        // computing them again.
                        if (inheritedGroups == null)
                            inheritedGroups = GroupConnectionTypeManager.GetInheritedGroups(engine, connection);

                        // From the last index down, groups that also inherit are skipped; the
                        // first group with another application decides the result, and an
                        // application without a link ends the search with null instead of looking
                        // further.
                        for (var i = inheritedGroups.Length - 1; i >= 0; i--)
                        {
                            var inheritedGroup = inheritedGroups[i];
                            switch (inheritedGroup.VPN.Application)
                            {
                                case VPNApplication.Inherited:
                                    continue;

                                case VPNApplication.VPNLink:
                                    return engine.FindConnection(inheritedGroup.VPN.VPNLinkWindowsID);
                                    
                                case VPNApplication.ExistingGateway:
                                    return engine.FindConnection(inheritedGroup.VPN.ExistingGatewayID);
                                    
                                case VPNApplication.DaldevelGateway:
                                case VPNApplication.JumpHost:
                                case VPNApplication.NativeSSH:
                                case VPNApplication.ExistingSession:
                                    return engine.FindConnection(inheritedGroup.VPN.ExistingSessionID);

                                default:
                                    return null;
                            }
                        }

                        return null;
                    }
            }

            return null;
        }

        /// <summary>
        /// Resolves the entry that supplies VPN credentials from VPNCredentialConnectionID: one
        /// fixed ID value yields null, another fixed value is taken from the inherited groups, and
        /// any other value is looked up directly.
        /// </summary>
        public static Connection GetInheritedVPNCredentialConnection(ConnectionEngine engine, Connection connection, Connection[] inheritedGroups = null)
        {
            if (connection == null)
                return null;

            EngineCurrencyManager.AssertNotNull(ref engine);

            switch (connection.VPN.VPNCredentialConnectionID)
            {
                case "0C0C8D0A-CE6D-40E7-84D0-343D488E2DBA":
                {
                    return null;
                }
                case "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF":
                {
                    // Computed only when the caller did not pass the groups.
                    if (inheritedGroups == null)
                        inheritedGroups = GroupConnectionTypeManager.GetInheritedGroups(engine, connection);

                    // From the last index down, groups holding the same fixed value are skipped;
                    // the first group with a different ID is looked up, even if that lookup
                    // returns null.
                    for (var i = inheritedGroups.Length - 1; i >= 0; i--)
                    {
                        var inheritedGroup = inheritedGroups[i];
                        if(inheritedGroup.VPN.VPNCredentialConnectionID == "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF")
                            continue;

                        return engine.FindConnection(inheritedGroup.VPN.VPNCredentialConnectionID);
                    }

                    return null;
                }
                default:
                    return engine.FindConnection(connection.VPN.VPNCredentialConnectionID);
            }
        }

        /// <summary>
        /// Returns the passed descriptor unless the application or the connect mode is inherited;
        /// otherwise the first inherited group, from the last index down, that sets both its own
        /// application and mode and has a registered descriptor supplies it, falling back to a new
        /// MicrosoftVPNTypeDescriptor.
        /// </summary>
        public static VPNTypeDescriptor GetInheritedVPNDescriptor(ConnectionEngine engine, Connection connection, bool isApplicationInherited, bool isConnectModeInherited, VPNTypeDescriptor originalTypeDescriptor)
            {
            if (!isApplicationInherited && !isConnectModeInherited)
                return originalTypeDescriptor;
                
            EngineCurrencyManager.AssertNotNull(ref engine);

            VPNTypeDescriptor defaultDescriptor = new MicrosoftVPNTypeDescriptor();
            var inheritedGroups = GroupConnectionTypeManager.GetInheritedGroups(engine, connection);

            //We reverse the collection in order to go from the parent to child
            for (int i = inheritedGroups.Length - 1; i > -1; i--)
            {
                var group = inheritedGroups[i];
                if (group != null)
                {
                    // For regional options entries, groups with the same Group value as the entry
                    // are skipped.
                    if (connection.ConnectionType == ConnectionType.RegionalOptions)
                    {
                        if(group.Group == connection.Group)
                            continue;
                    }

                    if (group.VPN.Application != VPNApplication.Inherited
                        && group.VPN.Mode != VPNMode.Inherited)
                    {
                        var descriptor = VPNManager.Find(engine, group.VPN.Application, group.VPN.ApplicationSubType);

                        // A group whose application has no registered descriptor does not stop the
                        // search; the next group is tried.
                        if (descriptor != null)
                            return descriptor;
                    }
                    
                }
            }

            return defaultDescriptor;
        }

        /// <summary>
        /// A non-inherited mode is returned as is; an inherited one resolves to the first group
        /// mode, from the last index down, that is not Inherited, and stays Inherited when every
        /// group inherits.
        /// </summary>
        public static VPNMode GetInheritedVPNMode(ConnectionEngine engine, Connection connection)
        {
            switch (connection.VPN.Mode)
            {
                case VPNMode.Inherited:
                    {
                        EngineCurrencyManager.AssertNotNull(ref engine);

                        var inheritedGroups = GroupConnectionTypeManager.GetInheritedGroups(engine, connection);

                        //We reverse the collection in order to go from the parent to child
                        for (int i = inheritedGroups.Length - 1; i >= 0; i--)
                        {
                            var group = inheritedGroups[i];
                            if (group.VPN.Mode != VPNMode.Inherited)
                                return group.VPN.Mode;
                        }

                        return connection.VPN.Mode;
                    }
                default:
                    return connection.VPN.Mode;
            }
        }

        /// <summary>
        /// A descriptor is excluded when either the global options or the current data source
        /// settings exclude its TypeID; data source settings are checked only when present. The
        /// engine argument is not read.
        /// </summary>
        public static bool IsExcludedType(ConnectionEngine engine, VPNTypeDescriptor descriptor)
        {
            if (OptionManager.Options.IsExludedType(descriptor.TypeID))
                return true;

            if (ConnectionManager.DataSourceSettings != null && ConnectionManager.DataSourceSettings.IsExcludedType(descriptor.TypeID))
                return true;

            return false;
        }

        /// <summary>
        /// Null entries are never linkable; otherwise the connection type manager decides,
        /// optionally for a given application.
        /// </summary>
        public static bool IsLinkableVPN(ConnectionEngine engine, Connection connection, VPNApplication? application = null)
        {
            if (connection == null)
                return false;

            return ConnectionTypeManager.SupportLinkableVPN(engine, connection, application);
        }

        /// <summary>
        /// Openness is asked of the descriptor rather than the opener; an entry whose application
        /// and subtype have no descriptor counts as not opened.
        /// </summary>
        public static bool IsOpened(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var descriptor = VPNManager.Find(engine, connection.VPN.Application, connection.VPN.ApplicationSubType);

            if (descriptor == null)
                return false;

            return descriptor.IsOpened(connection);
        }

        /// <summary>
        /// Supported only when a descriptor exists for the application and subtype and the support
        /// service accepts it.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, VPNConnection connection)
        {
            var descriptor = VPNManager.Find(engine, connection.Application, connection.ApplicationSubType);

            return descriptor != null && SupportService.IsSupported(descriptor);
        }

        public static bool IsSupported(ConnectionEngine engine, VPNApplication type, string subType)
        {
            var descriptor = VPNManager.Find(engine, type, subType);
            return descriptor != null && SupportService.IsSupported(descriptor);
        }

        /// <summary>
        /// Open an new VPN Session.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="connection"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static VpnResult OpenVPN(ConnectionEngine engine, Connection connection, OpenConnectionParameter parameter = null)
        {
            // Null results mean the VPN was not opened: no entry, missing permission, no opener,
            // or the opener returned null.
            if (connection == null)
                return null;

            var vpnConnection = connection.VPN;

            {
                EngineCurrencyManager.AssertNotNull(ref engine);
                // The user must be able to execute the entry itself before anything else runs.
                if (!engine.Role.CanExecute(connection))
                {
                    LogManager.LogDebug("OpenVPN: Need execute permission the entry");
                    UIService.ShowErrorMessage(MsgResources.UnableToExecuteAction);
                    return null;
                }

                // resolve credential
                 CredentialTypeManager.PrepareCredentials(engine, connection, new CredentialResolveParameters
                    {
                        CredentialRepositoryID = connection.VPN.VPNCredentialRepositoryID,
                        CredentialConnectionID = connection.VPN.VPNCredentialConnectionID,
                        Destination = CredentialRepositoryDestination.VPN,
                        PrivateVaultSearchString = connection.VPN.PrivateVaultSearchString
                    }, null);

                // check execute permission if linked to entry with id
                if (!string.IsNullOrEmpty(vpnConnection.ExistingSessionID) && !engine.Role.CanExecute(EngineCurrencyManager.CurrentUIEngine.FindConnection(vpnConnection.ExistingSessionID)) && !engine.Role.CanExecute(EngineCurrencyManager.GlobalEngine.FindConnection(vpnConnection.ExistingSessionID)))
                {
                    LogManager.LogDebug("OpenVPN: Need execute permission on linked entry");
                    UIService.ShowErrorMessage(MsgResources.UnableToExecuteAction);
                    return null;
                }

                if (!string.IsNullOrEmpty(vpnConnection.ExistingGatewayID) && !engine.Role.CanExecute(EngineCurrencyManager.CurrentUIEngine.FindConnection(vpnConnection.ExistingGatewayID)) && !engine.Role.CanExecute(EngineCurrencyManager.GlobalEngine.FindConnection(vpnConnection.ExistingGatewayID)))
                {
                    LogManager.LogDebug("OpenVPN: Need execute permission on linked gateway");
                    UIService.ShowErrorMessage(MsgResources.UnableToExecuteAction);
                    return null;
                }

                if (!string.IsNullOrEmpty(vpnConnection.ExistingSessionID) && !engine.Role.CanExecute(EngineCurrencyManager.CurrentUIEngine.FindConnection(vpnConnection.ExistingSessionID)) && !engine.Role.CanExecute(EngineCurrencyManager.GlobalEngine.FindConnection(vpnConnection.ExistingSessionID)))
                {
                    LogManager.LogDebug("OpenVPN: Need execute permission on linked Bastion");
                    UIService.ShowErrorMessage(MsgResources.UnableToExecuteAction);
                    return null;
                }
                
                var vpnLinkConnectionID = vpnConnection.VPNLinkWindowsID;
                if (!string.IsNullOrEmpty(vpnLinkConnectionID) && !engine.Role.CanExecute(EngineCurrencyManager.CurrentUIEngine.FindConnection(vpnLinkConnectionID)) && !engine.Role.CanExecute(EngineCurrencyManager.GlobalEngine.FindConnection(vpnLinkConnectionID)))
                {
                    LogManager.LogDebug("OpenVPN: Need execute permission on linked entry");
                    UIService.ShowErrorMessage(MsgResources.UnableToExecuteAction);
                    return null;
                }

                // The credential entry is searched in the UI engine first and the global engine
                // second; refusing here only logs and shows no error message, unlike the checks
                // above.
                var credentialConnection = EngineCurrencyManager.CurrentUIEngine.FindConnection(vpnConnection.VPNCredentialConnectionID);
                if(credentialConnection == null)
                    credentialConnection = EngineCurrencyManager.GlobalEngine.FindConnection(vpnConnection.VPNCredentialConnectionID);
                if (!string.IsNullOrEmpty(vpnConnection.VPNCredentialConnectionID) && credentialConnection != null && !engine.Role.CanExecute(credentialConnection))
                {
                    LogManager.LogDebug("OpenVPN: Need execute permission on linked credential");
                    return null;
                }

                // find the opener
                LogManager.LogDebug("OpenVPN: Finding Opener");
                // Without an opener for the application and subtype the VPN cannot be opened.
                var vpnOpener = VPNManager.FindOpener(vpnConnection.Application, vpnConnection.ApplicationSubType);
                if (vpnOpener == null)
                {
                    LogManager.LogDebug("OpenVPN: Opener is Null");
                    return null;
                }

                //Changes connection values if a port is dynamic, etc
                LogManager.LogDebug("OpenVPN: Preparing Dynamic Port");
                // Starts as False and becomes True only when PrepareDynamicPort decides the target
                // must go through localhost.
                var forceLocalHost = DefaultBoolean.False;
                // Runs before Open because it can rewrite the VPN and entry host and port that the
                // opener reads; -1 means no dynamic port.
                int dynamicPort = PrepareDynamicPort(engine, connection, vpnConnection, ref forceLocalHost);

                // Open the vpn
                LogManager.LogDebug("OpenVPN: vpnOpener.Open");
                var result = vpnOpener.Open(engine, connection, parameter);

                if (result != null)
                {
                    LogManager.LogDebug("OpenVPN: Result is Not Null");

                    // A result that is not opened, or is already ready, is returned as is: no
                    // offline switch, logging, group count, wait or auto-close timer, and
                    // DynamicPort and ForceLocalhost are not assigned.
                    if (!result.Opened || result.Ready)
                    {
                        LogManager.LogDebug("OpenVPN: Result is not opened or is ready");
                        return result;
                    }

                    if (vpnConnection.GoOfflineOnConnect)
                    {
                        LogManager.LogDebug("OpenVPN: Going offline on connect");
                        //Switch dataSources and wait to finish the connection.
                        OfflineManager.GoOffline(EngineCurrencyManager.DataSourceEngine, true);
                        LogManager.LogDebug("OpenVPN: Gone offline");
                    }

                    LogManager.LogVPNOpened(engine, connection);

                    if (!string.IsNullOrEmpty(vpnConnection.VPNGroupName))
                    {
                        // The first open of a group creates its entry with count 1 and later opens
                        // raise the count.
                        VPNManager.AddVpnGroupInfo(connection, result);
                    }

                    LogManager.LogDebug("OpenVPN: Calling AfterVPNOpen");
                    // Blocks for the configured VPN wait time before returning.
                    VPNManager.AfterVpnOpen(connection);

                    // Each successful open with a positive limit adds its own timer, so repeated
                    // opens of one entry add several; CloseVPN removes all of them by ID.
                    if (vpnConnection.CloseConnectionAfterTime > 0)
                    {
                        var info = new VPNAutoCloseTimerInfo(engine, connection);
                        vpnAutoCloseTimerInfoList.Add(info);
                        info.Start();
                    }

                    // Copied onto the result so callers use the rewritten port and localhost
                    // choice.
                    result.DynamicPort = dynamicPort;
                    result.ForceLocalhost = forceLocalHost;
                }

                LogManager.LogDebug("OpenVPN: Returning result");

                return result;

            }
        }

        /// <summary>
        /// Wraps an add-on in a descriptor, marks whether it counts as an add-on and registers it
        /// with its opener; null add-ons or an empty AddOnID return null and register nothing.
        /// Being appended last, it loses to earlier descriptors with the same application and
        /// subtype.
        /// </summary>
        public static AddOnVPNTypeDescriptor RegisterAddOn(IVPNAddOn vpnAddOn, bool isAddOn)
        {
            if (vpnAddOn == null || vpnAddOn.AddOnID == Guid.Empty)
                return null;

            var addOnDescriptor = new AddOnVPNTypeDescriptor(vpnAddOn);
            addOnDescriptor.IsAddOn = isAddOn;
            VPNManager.RegisterDescriptor(addOnDescriptor);

            return addOnDescriptor;
        }

        /// <summary>
        /// Lists linkable VPN entries from the user vault engine or the shared engine, either all
        /// connections with sub-connections or only those in the named group, and lets the user
        /// pick one.
        /// </summary>
        public static Connection SelectVPNFromList(ConnectionEngine engine, string connectionName, string groupName, bool isUserVault, Connection connectionToOpen, VPNApplication? vpnApplication = null )
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var targetEngine = isUserVault ? engine.UserEngine : engine.SharedEngine;

            var vpns = string.IsNullOrEmpty(groupName) ? targetEngine.ConnectionWithSubConnections.Where(c => IsLinkableVPN(targetEngine, c, vpnApplication)).ToArray() : targetEngine.FindConnectionsInGroup(groupName).Where(c => IsLinkableVPN(targetEngine, c, vpnApplication)).ToArray();

            return ShowVPNList(targetEngine, vpns, connectionName, groupName, isUserVault, connectionToOpen);
        }

        /// <summary>
        /// Cancelling the dialog, or confirming with nothing selected, throws
        /// UserCancelConnectionException instead of returning null, so callers must catch it.
        /// </summary>
        private static Connection ShowVPNList(ConnectionEngine engine, Connection[] vpns, string connectionName, string groupName, bool isUserVault, Connection connectionToOpen)
        {
            var selectVPNDialogViewModel = new SelectVPNDialogViewModel(engine);
            selectVPNDialogViewModel.LoadVPNList(vpns, connectionName, groupName);
            
            if (ViewLocator.ShowDialog<SelectVPNDialogViewModel>(selectVPNDialogViewModel) != DialogResult.OK)
                throw new UserCancelConnectionException();

            var connection = selectVPNDialogViewModel.SelectedVPN;

            if (connection == null)
                throw new UserCancelConnectionException();

            return connection;
        }




        /// <summary>
        /// Takes milliseconds and passes whole seconds with integer division, so 1500 shows 1
        /// second and anything under 1000 shows 0.
        /// </summary>
        public static void ShowWaitVPN(int waitTime, string customMessage = null)
        {
            UIService.ShowWaitingForVPN(waitTime / 1000, customMessage);
        }

        /// <summary>
        /// False when no descriptor matches the application and subtype; otherwise the descriptor's
        /// own flag.
        /// </summary>
        public static bool SupportCredentials(ConnectionEngine engine, VPNApplication vpnApplication, string applicationSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var descriptor = VPNManager.Find(engine, vpnApplication, applicationSubType);

            if (descriptor == null)
                return false;

            return descriptor.SupportCredentials;
        }

        /// <summary>
        /// False when no descriptor matches the entry's VPN application and subtype; otherwise the
        /// descriptor's flag.
        /// </summary>
        public static bool SupportOpen(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var descriptor = VPNManager.Find(engine, connection.VPN.Application, connection.VPN.ApplicationSubType);

            if (descriptor == null)
                return false;

            return descriptor.SupportOpen;
        }

        /// <summary>
        /// Builds the reachability check for a VPN from the entry's own online parameter,
        /// overriding the host, port, HTTP settings and packet count from the VPN settings.
        /// </summary>
        public static IsOnlineParameter ToVPNIsOnlineParameter(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
                return null;

            EngineCurrencyManager.AssertNotNull(ref engine);

            var parameter = connection.ToIsOnlineParameter(engine);

            if (!string.IsNullOrEmpty(connection.VPN.PingCustomHost))
                parameter.Host = connection.VPN.PingCustomHost;

            // A positive custom port switches to the custom-port method; zero or negative keeps
            // the entry's port and method.
            if (connection.VPN.PingCustomPort > 0)
            {
                parameter.Port = connection.VPN.PingCustomPort;
                parameter.Method = PingConnectionMethod.CustomPort;
            }

            parameter.CheckHTTPCodeTimeout = connection.VPN.CheckHTTPCodeTimeout;
            parameter.CheckHTTPCodeCustomStatus = connection.VPN.CheckHTTPCodeCustomStatus;           

            // URL-code mode is applied after the custom port, so it wins: with port 8443 and this
            // mode the method ends as HTTPRequest while the port stays 8443.
            if (connection.VPN.Mode == VPNMode.CheckIfURLcodeIsValid)
                parameter.Method = PingConnectionMethod.HTTPRequest;

            parameter.PacketCount = OptionManager.Options.IsOnlineVPNPacketCount;

            return parameter;
        }

        /// <summary>
        /// The first open of a group stores its VpnResult with count 1; later opens only raise the
        /// count and keep the first result.
        /// </summary>
        private static void AddVpnGroupInfo(Connection connection, VpnResult vpnResult)
        {
            var vpnGroupName = connection.VPN.VPNGroupName;

            var vpnGroupinfo = GetVpnGroupInfo(vpnGroupName);

            if (vpnGroupinfo == null)
            {
                vpnGroupInfos.Add(new VPNGroupInfo(vpnGroupName, vpnResult));
            }
            else
            {
                vpnGroupinfo.Count++;
            }
        }

        private static void AfterVpnClose(Connection vpnConnection)
        {
        }

        /// <summary>
        /// OnVPNOpen do all the thing we need after vpn is open.
        /// 1- Wait for the VPN
        /// </summary>
        /// <param name="connection"></param>
        private static void AfterVpnOpen(Connection connection)
        {
            if (connection == null)
                return;

            var vpnConnection = connection.VPN;

            if (vpnConnection.VPNConnectionWaitType == VPNConnectionWaitType.Fixed ||
                vpnConnection.VPNConnectionWaitType == VPNConnectionWaitType.All)
            {
                switch (vpnConnection.Application)
                {
                    //Those case wont wait because they only open the connection when we launch a new connection
                    case VPNApplication.ExistingGateway:
                    // These linked-entry applications return without waiting.
                    case VPNApplication.ExistingSSH:
                    case VPNApplication.ExistingProxyTunnel:
                    case VPNApplication.ExistingSession:
                    case VPNApplication.ExistingAzureBastion:
                        {
                            return;
                        }
                }

                switch (vpnConnection.Application)
                {
                    // Gateway, jump host and native SSH VPNs skip the wait when their linked
                    // session is itself a VPN entry.
                    case VPNApplication.DaldevelGateway:
                    case VPNApplication.JumpHost:
                    case VPNApplication.NativeSSH:
                    {

                        //Do nothing if we linked a vpn
                        if (ConnectionManager.IsVPNType(vpnConnection.ExistingSessionID))
                            return;

                        break;
                    }
                }

                // Base wait of 500 ms; an entry value of 3 seconds gives 500 + 3000 = 3500 ms,
                // which shows a 3-second wait dialog.
                var waitTime = 500;

                //If value not set (-1) we use the default value
                //else we add the value specified on the entry.

                if (vpnConnection.ExistingSessionWaitTime > -1)
                {
                    // An entry value of 0 keeps only the 500 ms base; -1 falls back to the global
                    // option, and values below -1 add nothing.
                    if (vpnConnection.ExistingSessionWaitTime > 0)
                        waitTime += vpnConnection.ExistingSessionWaitTime * 1000; //Convert to ms
                }
                else
                {
                    if (vpnConnection.ExistingSessionWaitTime == -1 && OptionManager.Options.VPNExistingSessionWaitTime > 0)
                        waitTime += OptionManager.Options.VPNExistingSessionWaitTime * 1000; //Convert to ms
                }

                // Waits longer than one second show the waiting dialog; the plain 500 ms base is a
                // silent sleep.
                if (waitTime > 1000)
                    VPNManager.ShowWaitVPN(waitTime, vpnConnection.WaitVPNCustomMessage); //in S so convert ms to s        
                else
                    UIService.Sleep(waitTime);
            }
        }

        private static void BeforeVpnClose(ConnectionEngine engine, Connection vpnConnection)
        {
        }

        private static void BeforeVpnOpen(VPNConnection vpnConnection)
        {

        }

        /// <summary>
        /// Returns the first registered opener whose application matches and whose subtype matches
        /// after NullToEmpty on both sides; null when none does.
        /// </summary>
        private static VPNOpener FindOpener(VPNApplication vpnApplication, string applicationSubType)
        {
            foreach (var opener in VPNManager.openers)
            {
                if (opener != null && opener.Application == vpnApplication
                    && opener.ApplicationSubType.NullToEmpty() == applicationSubType.NullToEmpty())
                {
                    return opener;
                }
            }
            return null;
        }

        /// <summary>
        /// Exact, case-sensitive name match against open group entries; null when the group is not
        /// open.
        /// </summary>
        private static VPNGroupInfo GetVpnGroupInfo(string vpnGroupName)
        {
            foreach (var result in VPNManager.vpnGroupInfos)
            {
                if (result.Name == vpnGroupName)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 unless the entry or Azure asks for a dynamic port and the descriptor supports
        /// one. Otherwise picks a random port between 10000 and 65535, writes it into the VPN
        /// settings and, when the entry's connection type has a descriptor, into its host port,
        /// then returns it.
        /// </summary>
        private static int PrepareDynamicPort(ConnectionEngine engine, Connection connection, VPNConnection vpnConnection, ref DefaultBoolean forceLocalHost)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (!connection.VPN.UseDynamicPort && !AzureManager.UseDynamicPort(engine, connection, vpnConnection))
                return -1;

            var descriptor = VPNManager.Find(engine, vpnConnection.Application, vpnConnection.ApplicationSubType);

            if (descriptor != null && descriptor.SupportDynamicPort)
            {
                var dynamicPort = PortManager.RandomPort(engine, 10000, 65535);

                // A non-positive value from the port manager is treated as no port available.
                if (dynamicPort <= 0)
                    return -1;

                descriptor.SetDynamicPort(connection, dynamicPort);

                var connectionDescriptor = ConnectionTypeManager.Find(engine, connection);

                if (connectionDescriptor != null)
                {
                    // Localhost is forced when the entry says True, when it says Auto and the
                    // global option says True, or always for Azure Bastion; the port is still set
                    // when it is not forced.
                    if (vpnConnection.ForceLocalhostWithDynamicPort == DefaultBoolean.True ||
                        (vpnConnection.ForceLocalhostWithDynamicPort == DefaultBoolean.Auto && OptionManager.Options.ForceLocalhostWithDynamicPort == DefaultBoolean.True) ||
                        descriptor is AzureBastionVPNTypeDescriptor
                        )
                    {
                        forceLocalHost = DefaultBoolean.True;
                    }

                    connectionDescriptor.SetHostPort(connection, dynamicPort);
                }

                return dynamicPort;
            }

            return -1;
        }

        /// <summary>
        /// Every descriptor is stored, but its opener only when CreateOpener returns one;
        /// FindOpener matches openers on their own application and subtype, never by position.
        /// </summary>
        private static void RegisterDescriptor(VPNTypeDescriptor descriptor)
        {
            VPNManager.descriptors.Add(descriptor);

            var opener = descriptor.CreateOpener();

            if (null != opener)
            {
                VPNManager.openers.Add(opener);
            }
        }
    }
}
