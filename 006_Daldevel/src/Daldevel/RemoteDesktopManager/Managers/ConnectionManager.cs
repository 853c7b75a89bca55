using Daldevel.RemoteDesktopManager.Business;
namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConnectionManager
    {
        /// <summary>
        /// The data source in use.
        /// </summary>
        public static Business.DataSources.BaseConnectionDataSource DataSource => EngineCurrencyManager.DataSourceEngine?.DataSource;

        /// <summary>
        /// A new folder entry for a folder path, named after its last folder.
        /// </summary>
        public static Business.Connection CreateGroupConnection(ConnectionEngine engine, string group)
        {
            return new Business.Connection { ConnectionType = Business.ConnectionType.Group, Group = group, Name = GroupConnectionManager.SplitGroup(group).Last() };
        }

        /// <summary>
        /// A folder that no entry stands for (an entry's path names it): shown, never saved.
        /// </summary>
        public static Business.Connection CreateVirtualGroupConnection(ConnectionEngine engine, string group)
        {
            var connection = CreateGroupConnection(engine, group);
            connection.ConnectionType = Business.ConnectionType.VirtualGroup;
            return connection;
        }

        public static void DeleteConnection(ConnectionEngine engine, Business.Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            engine.DeleteConnection(connection);
        }

        /// <summary>
        /// The name of a copy in a folder: the entry's own where the folder has no entry of that name, else marked as a copy.
        /// </summary>
        public static string FormatCopyName(ConnectionEngine engine, Business.Connection connection, string group)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);
            var names = engine.Connections.Where(c => c.GroupMain == group).Select(c => c.Name).ToHashSet(StringComparer.CurrentCultureIgnoreCase);
            string name = connection.Name;
            for (int i = 1; names.Contains(name); i++)
            {
                name = i == 1 ? $"{connection.Name} (Copy)" : $"{connection.Name} (Copy {i})";
            }

            return name;
        }

        /// <summary>
        /// Logs the engine's data source off; its entries stay away until it is refreshed.
        /// </summary>
        public static void Logoff(ConnectionEngine engine, bool silent)
        {
            engine.DataSource.IsLogged = false;
            if (!silent)
            {
                LogManager.LogDebug("ConnectionManager.Logoff: " + engine.DataSource.Name);
            }
        }

        /// <summary>
        /// Brings the engine back on its data source (logged on, online); true when that changed what it shows.
        /// </summary>
        public static bool RefreshConnections(ConnectionEngine engine)
        {
            if (engine.DataSource.IsLogged && !engine.IsOffline)
            {
                return false;
            }

            engine.DataSource.IsLogged = true;
            engine.IsOffline = false;
            return true;
        }

        public static string ExtractUserName(ConnectionEngine engine, Business.Connection connection, bool resolveCredentials)
        {
            return CredentialTypeManager.GetCredentialResolved(engine, connection, new Business.CredentialResolveParameters(connection), null, null)?.UserName;
        }

        public static string ExtractDomain(ConnectionEngine engine, Business.Connection connection, bool resolveCredentials)
        {
            return CredentialTypeManager.GetCredentialResolved(engine, connection, new Business.CredentialResolveParameters(connection), null, null)?.Domain;
        }

        public static string ExtractPassword(ConnectionEngine engine, Business.Connection connection, Business.CredentialResolveMode mode, bool resolveCredentials)
        {
            return CredentialTypeManager.GetCredentialResolved(engine, connection, new Business.CredentialResolveParameters(connection), null, null)?.Password;
        }

        public static string DataSourceID => DataSource?.ID.ToString() ?? string.Empty;

        public static Connection CreateConnectionInstance(ConnectionEngine engine, ConnectionType connectionType, bool isTemplate, bool isNew)
        {
            return new Connection { ConnectionType = connectionType };
        }

        /// <summary>
        /// The host name of an entry, without its port.
        /// </summary>
        public static string ExtractHostName(ConnectionEngine engine, Connection connection, bool resolve)
        {
            return ConnectionTypeManager.GetHost(engine, connection, resolve);
        }

        /// <summary>
        /// The data source's settings may leave kinds of entry out of its vaults.
        /// </summary>
        public static bool IsExcludedType(ConnectionEngine engine, IConnectionTypeDescriptor descriptor)
        {
            return engine.DataSourceSettings.ExcludedTypeIDs.Contains(descriptor.TypeID);
        }

        /// <summary>
        /// Where the entry is: its folders and its name.
        /// </summary>
        public static string GetConnectionPath(ConnectionEngine engine, Business.Connection connection)
        {
            return connection.GetNameFull(engine);
        }

        /// <summary>
        /// Readies an entry to be opened: a copy of it when asked (the entry itself stays as saved), its passwords made
        /// readable when asked.
        /// </summary>
        public static Connection Prepare(ConnectionEngine engine, Connection connection, bool clone, bool prompt, bool silent, bool resolveCredentials, bool resolvePasswords, bool isEdit, OpenConnectionParameter openConnectionParameter, Connection parentConnection)
        {
            Connection prepared = clone ? connection.Clone(false) : connection;
            if (resolvePasswords)
            {
                Kernel.ActionService.ResolvePasswords(engine, prepared, openConnectionParameter);
            }

            return prepared;
        }

        public static Business.DataSourceSettings DataSourceSettings => EngineCurrencyManager.DataSourceEngine?.DataSourceSettings;

        /// <summary>
        /// The entry of that ID (in the current engine) is a VPN entry.
        /// </summary>
        public static bool IsVPNType(string connectionID)
        {
            return EngineCurrencyManager.CurrentEngine?.FindConnection(connectionID)?.ConnectionType == Business.ConnectionType.VPN;
        }

        /// <summary>
        /// The entries of the current data source.
        /// </summary>
        public static Connection[] Connections => EngineCurrencyManager.CurrentEngine?.Connections.ToArray() ?? Array.Empty<Connection>();

    

        /// <summary>
        /// Keeps the password that the entry had when it was saved last in its password history, when it changed.
        /// </summary>
        public static void DoSavePasswordHistory(ConnectionEngine engine, Connection connection)
        {
            var saved = connection.LocalTemplate ? OptionManager.Options.Templates.FirstOrDefault(t => t.ID == connection.ID) : engine?.FindConnection(connection.IDString) ?? engine?.Templates.FirstOrDefault(t => t.ID == connection.ID);
            if (saved == null || string.IsNullOrEmpty(saved.HostPassword) || saved.HostPassword == connection.HostPassword)
            {
                return;
            }

            var history = new PasswordHistory { Password = saved.HostPassword, UserName = saved.HostUserName, ModifiedDateTime = DateTime.UtcNow };
            connection.MetaInformation.PasswordHistory = connection.MetaInformation.PasswordHistory.Append(history).ToArray();
        }

        /// <summary>
        /// A new entry made on the fly (quick connect, the command line): it is not saved in the data source.
        /// </summary>
        public static Connection CreateConnectionDynamicInstance(ConnectionEngine engine, ConnectionType connectionType, bool isNew)
        {
            var connection = CreateConnectionInstance(engine, connectionType, false, isNew);
            connection.TempConnectionData.IsDynamic = true;
            return connection;
        }

        private static readonly List<Business.Connectors.Results.ConnectionResult> openedConnections = new List<Business.Connectors.Results.ConnectionResult>();

        /// <summary>
        /// The sessions open now.
        /// </summary>
        public static Business.Connectors.Results.ConnectionResult[] OpenedConnections
        {
            get
            {
                lock (openedConnections)
                {
                    return openedConnections.ToArray();
                }
            }
        }

        /// <summary>
        /// A session that something ends is open (its program exits, the helper reports the disconnection), or one whose
        /// VPN this app opened and closes with it: a document handed to the system is none.
        /// </summary>
        public static bool HasRunningConnections => OpenedConnections.Any(r => r.Process != null || r.RDPProcess != null || r.VpnResult?.Ready == false);

        /// <summary>
        /// Told once a session has closed.
        /// </summary>
        public static event Action ConnectionClosed;

        static ConnectionManager()
        {
            Services.Application.ShutdownRequested += () =>
            {
                foreach (var result in OpenedConnections)
                {
                    CloseConnection(null, result);
                }

                return true;
            };
        }

        /// <summary>
        /// Opens the entry's session: the risky events' warning when it has a command-line or script event (Cancel
        /// cancels), the entry as it is used (its folder's VPN when it inherits it, its values in place of its variables),
        /// its before-connect events (false cancels), its VPN when it or its folder has one (one that does not open
        /// cancels; a VPN entry's VPN is its session), the session through its kind's connector, then the after-connect
        /// events. A kind that this build does not open is refused. Returns the open session, null when refused or not opened.
        /// </summary>
        public static Business.Connectors.Results.ConnectionResult OpenConnection(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection == null || !ConnectionTypeManager.SupportOpen(engine, connection.ConnectionType, connection.ConnectionSubType))
            {
                Kernel.UIService.ShowErrorMessage($"The entry {connection?.Name} cannot be opened.");
                return null;
            }

            var connector = ConnectionTypeManager.FindConnector(engine, connection.ConnectionType, connection.ConnectionSubType);
            if (connector?.CanOpen != true)
            {
                Kernel.UIService.ShowErrorMessage($"The entry {connection.Name} is of the kind {ConnectionTypeManager.GetTypeID(connection)}, which this build does not open.");
                return null;
            }

            try
            {
                if (EventManager.ContainsRiskyEvent(connection))
                {
                    EventManager.CheckEventSecurityWarning(engine, connection);
                }
            }
            catch (UserCancelConnectionException)
            {
                return null;
            }

            connection = ApplyVariables(engine, connection);
            if (connection.VPN.Mode == VPNMode.Inherited)
            {
                VPNManager.ApplyInheritedVPN(engine, connection);
            }

            if (!EventManager.ExecuteOnBeforeConnect(engine, connection, null))
            {
                return null;
            }

            VpnResult vpn = null;
            if (connection.ConnectionType != ConnectionType.VPN && connection.VPN.Mode != VPNMode.None && connection.VPN.Mode != VPNMode.Inherited && (vpn = OpenVPN(engine, connection)) == null)
            {
                return null;
            }

            var result = connector.Open(engine, connection, openConnectionMode);
            if (result == null)
            {
                if (vpn != null)
                {
                    CloseVPN(engine, connection, vpn);
                }

                return null;
            }

            result.VpnResult ??= vpn;
            lock (openedConnections)
            {
                openedConnections.Add(result);
            }

            ConnectionTypeManager.AfterConnect(engine, connection);
            EventManager.ExecuteOnAfterConnect(engine, connection);

            if (result.Process != null)
            {
                result.Process.EnableRaisingEvents = true;
                result.Process.Exited += (sender, e) => CloseConnection(engine, result);
                if (result.Process.HasExited)
                {
                    CloseConnection(engine, result);
                }
            }

            return result;
        }

        /// <summary>
        /// A copy of the entry with its values in place of its variables everywhere in it (its events' command lines...):
        /// its saved form, as a session tool's is prepared; the password only when the data source lets it be sent.
        /// </summary>
        private static Connection ApplyVariables(ConnectionEngine engine, Connection connection)
        {
            var subData = new ConnectionSubData(connection);
            var saved = VariableManager.ReplaceVariables(engine, SerializationManager.SaveObjectToString(connection), connection, engine.Context.AllowSendKeyPassword);
            var applied = SerializationManager.LoadObjectFromString<Connection>(saved);
            subData.Restore(applied);
            return applied;
        }

        /// <summary>
        /// Opens the entry's VPN; null, told to the user, when it did not open.
        /// </summary>
        internal static VpnResult OpenVPN(ConnectionEngine engine, Connection connection)
        {
            var vpn = VPNManager.OpenVPN(engine, connection);
            if (vpn == null || !(vpn.Opened || vpn.Ready))
            {
                Kernel.UIService.ShowErrorMessage($"The VPN of {connection.Name} did not open.");
                return null;
            }

            return vpn;
        }

        /// <summary>
        /// Closes the VPN that the entry opened as its close mode says (the user asked first when it says so); one that
        /// was open before is left open.
        /// </summary>
        internal static void CloseVPN(ConnectionEngine engine, Connection connection, VpnResult vpn = null)
        {
            if (vpn?.Ready == true)
            {
                return;
            }

            var closeMode = connection.VPN.CloseMode;
            var forceClose = closeMode == VPNCloseMode.CloseWithAppQuestion && Kernel.UIService.ShowConfirmationMessage(string.Format(Properties.MsgResources.ConfirmCloseVPN, connection.VPN.VPNName));
            if (closeMode == VPNCloseMode.CloseWithApp || forceClose)
            {
                VPNManager.CloseVPN(engine, connection, forceClose);
            }
        }

        /// <summary>
        /// Closes the open sessions of an entry.
        /// </summary>
        public static void CloseConnection(ConnectionEngine engine, Connection connection)
        {
            foreach (var result in OpenedConnections.Where(r => r.Connection.ID == connection.ID))
            {
                CloseConnection(engine, result);
            }
        }

        /// <summary>
        /// Closes an open session (once): its kind's connector ends it (an RDP session disconnects and its helper
        /// stops), the after-disconnect events run and its VPN is closed as the entry says.
        /// </summary>
        public static void CloseConnection(ConnectionEngine engine, Business.Connectors.Results.ConnectionResult result)
        {
            lock (openedConnections)
            {
                if (!openedConnections.Remove(result))
                {
                    return;
                }
            }

            ConnectionTypeManager.AfterClose(engine, result);
            EventManager.ExecuteOnAfterDisconnect(engine, result.Connection, null);
            if (result.VpnResult != null)
            {
                CloseVPN(engine, result.Connection, result.VpnResult);
            }

            ConnectionClosed?.Invoke();
        }

        /// <summary>
        /// Makes the data source's engine the current one.
        /// </summary>
        public static void SetDataSource(Business.DataSources.BaseConnectionDataSource dataSource)
        {
            EngineCurrencyManager.CurrentEngine = dataSource.Engine ?? new Engine.ConnectionEngine { DataSource = dataSource };
        }

        /// <summary>
        /// Reads the entries of the engine's data source.
        /// </summary>
        public static void LoadConnections(ref ConnectionEngine engine)
        {
            Kernel.ActionService.RefreshConnections(engine);
        }

        public static Connection CreateConnectionInstance(ConnectionEngine engine, ConnectionType connectionType)
        {
            return CreateConnectionInstance(engine, connectionType, false, true);
        }

        /// <summary>
        /// The entry has an open session to bring forward.
        /// </summary>
        public static bool CanFocusConnection(ConnectionEngine engine, Connection connection, bool showMessage)
        {
            return OpenedConnections.Any(r => r.Connection.ID == connection.ID);
        }

        /// <summary>
        /// The entry has an open session to close.
        /// </summary>
        public static bool CanCloseConnection(ConnectionEngine engine, Connection connection)
        {
            return CanFocusConnection(engine, connection, false);
        }

        /// <summary>
        /// Brings the entry's open session forward: without a window, it is named on the output.
        /// </summary>
        public static void FocusConnection(Connection connection)
        {
            Console.WriteLine($"Session {connection.Name} is open.");
        }

        public static Business.Connectors.Results.ConnectionResult OpenConnection(ConnectionEngine engine, Connection connection, OpenConnectionParameter openConnectionParameter, Forms.IForm form)
        {
            return OpenConnection(engine, connection, openConnectionParameter.Mode);
        }
    }
}
