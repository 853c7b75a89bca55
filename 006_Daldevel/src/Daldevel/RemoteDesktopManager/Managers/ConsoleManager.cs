using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Forms;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.Services.Managers;

using Daldevel.Utils;
using Daldevel.Utils.CommandLine;
using Daldevel.Utils.Log;

namespace Daldevel.RemoteDesktopManager.Managers
{
	public static class ConsoleManager
	{
		/// <summary>
		/// Switch names registered with CommandLineManager; some carry a trailing colon, and the
		/// three with a leading slash are instead compared directly against a single raw argument
		/// in ProcessArguments, ignoring case.
		/// </summary>
		public const string SwitchChangePassword = "changepassword:";
		public const string SwitchClose = "close";
		public const string SwitchCloseOnDisconnect = "CloseOnDisconnect";
		public const string SwitchDataSource = "datasource:";
		public const string SwitchDepartment = "department:";
		public const string SwitchDomain = "domain";
		public const string SwitchFilter = "filter:";
		public const string SwitchHelp1 = "Help";
		public const string SwitchHelp2 = "?";
		public const string SwitchHost = "host";
		public const string SwitchOpenConnectionMode = "openconnectionmode";
		public const string SwitchPassword = "password";
		public const string SwitchPort = "port";
		public const string SwitchProfiler = "/profiler";
		public const string SwitchRestart = "/Restarting";
		public const string SwitchRestartKeepassPlugin = "KEEPASS";
		public const string SwitchSession = "session:";
		public const string SwitchSilentStartUp = "/Silent";
		public const string SwitchTabPage = "tabpage";
		public const string SwitchTabTitle = "tabtitle";
		public const string SwitchTemplate = "template";
		public const string SwitchUsername = "username";

		/// <summary>
		/// Set by ParseParameters to choose which branch Execute runs.
		/// </summary>
		private enum Action
		{
			Open,
			ChangePassword,
			OpenTemplate,
			Close,
			CloseVPN,
			OpenVPN,
			Filter,
		}

		/// <summary>
		/// Exit code returned for invalid input, an unresolved data source, a refused instance
		/// check or an action that could not be carried out.
		/// </summary>
		private const int AttachParentProcess = -1;

		/// <summary>
		/// Parsed switch values handed from ParseParameters to the Execute methods through static
		/// fields; they keep their previous values until Reset clears them.
		/// </summary>
		private static Action action;
		private static CommandLineManager commandLineManager;
		private static Guid[] connectionIDs;
		private static Guid? dataSourceID;
		private static string department;
		private static string domain;
		private static string filter;
		private static bool helpFound = false;
		private static string hostName;
		private static string newPassword;
		private static OpenConnectionMode openConnectionMode;
		private static string password;
		private static string port;
		private static string tabPage;
		private static string tabTitle;
		private static string templateID;
		private static string userName;

		public static CommandLineManager CommandLineManager
		{
			get
			{
				// The field is assigned before Init runs because Init returns early on a null
				// field, and its last registration goes back through this property; with the field
				// already set, that call does not recurse.
				if (commandLineManager == null)
				{
					commandLineManager = new CommandLineManager();
					Init();
				}

				return commandLineManager;
			}
		}

		public static bool ConsoleMode { get; private set; }

		public static bool IsJump => false;

		/// <summary>
		/// True only when /Restarting was the single argument.
		/// </summary>
		public static bool RestartSwitchFound { get; private set; }

		/// <summary>
		/// Resolves connectionIDs against the data source engine on every read and drops IDs it
		/// cannot find. Returns null when no data source resolves or no IDs were given. It returns
		/// an empty array when IDs were given but none matched; for example, IDs {A, B} with only A
		/// known yields [A].
		/// </summary>
		private static Connection[] CurrentConnections
		{
			get
			{
				if (CurrentDataSource == null)
					return null;

				if (connectionIDs == null || !connectionIDs.Any())
					return null;

				List<Connection> connections = new List<Connection>();

				foreach (Guid connectionId in connectionIDs)
				{
					Connection connection = EngineCurrencyManager.DataSourceEngine.FindConnection(connectionId);

					if (connection != null)
						connections.Add(connection);
				}

				return connections.ToArray();
			}
		}

		/// <summary>
		/// Looked up again from dataSourceID on every read; null when /datasource: was not given or
		/// the lookup finds nothing.
		/// </summary>
		private static Business.DataSources.BaseConnectionDataSource CurrentDataSource
		{
			get
			{
				if (!dataSourceID.HasValue)
					return null;

				return DataSourceManager.FindDataSource(dataSourceID.Value, false);
			}
		}

		/// <summary>
		/// Returns null for a null or empty array with nothing done. One argument is first matched
		/// against /Restarting, /Silent and /profiler. Any other single argument, and any list of
		/// two or more, must pass the instance check before Run sees it; otherwise -1 is returned.
		/// </summary>
		public static int? ProcessArguments(string[] args)
		{
			int? exitCode = null;

			if (args == null)
				return null;

			if (args.Length == 1)
			{
				string arg1 = args[0];

				if (string.Compare(arg1, SwitchRestart, StringComparison.OrdinalIgnoreCase) == 0)
				{
					RestartSwitchFound = true;
					Thread.Sleep(2000);
				}
				else if (string.Compare(arg1, SwitchSilentStartUp, StringComparison.OrdinalIgnoreCase) == 0)
				{
					// When silent startup, we do nothing because it is the default startup mode of the RDM
				}
				else if (string.Compare(arg1, SwitchProfiler, StringComparison.OrdinalIgnoreCase) == 0)
				{
					ProfileService.ShowViewer();
				}
				else
				{
					if (!InstanceManager.CheckInstance(true))
					{
						return AttachParentProcess;
					}

					// The single argument is wrapped in a new one-element array so Run can apply
					// its file and link checks.
					exitCode = Run(new String[] { arg1 });
				}
			}
			else if (args.Length > 1)
			{
				if (!InstanceManager.CheckInstance(true))
				{
					return AttachParentProcess;
				}

				exitCode = ConsoleManager.Run(args);
			}

			return exitCode;
		}

		public static void Reset()
		{
			CommandLineManager.Reset();
			Init();
			helpFound = false;
			connectionIDs = null;
			dataSourceID = null;
			department = domain = filter = hostName = newPassword = password = port = tabPage = tabTitle = templateID = userName = null;
		}

		public static int? Run(string[] args)
		{
			if (args.Length == 1)
			{
				var arg1 = args[0];

				// The file check comes first, so an argument that is both an existing path and
				// something else is treated as a file.
				if (File.Exists(arg1))
				{
					return ProcessSingleFileArgument(arg1);
				}

				if (arg1.StartsWith("rdm://", true, CultureInfo.InvariantCulture))
				{
					return ProtocolHandlerManager.Process(arg1);
				}
			}

			ConsoleMode = true;

			// When Process returns false, 0 is returned and nothing is executed.
			if (args.Length != 0 && CommandLineManager.Process(args, true))
			{
				return Execute();
			}

			return 0;
		}

		/// <summary>
		/// The order matters: parsing must succeed, help takes precedence over any action, and
		/// options are loaded before any branch reads OptionManager.Options. Close, Filter and
		/// OpenTemplate need no data source and return early. Open and ChangePassword need a
		/// resolvable data source and connections.
		/// </summary>
		private static int? Execute()
		{
			if (!ParseParameters())
			{
				return AttachParentProcess;
			}

			if (helpFound)
			{
				return ShowHelp();
			}

			OptionManager.LoadOptions();

			switch (action)
			{
				case Action.Close:
					return ExecuteClose();
				case Action.Filter:
					return ExecuteFilter();
				case Action.OpenTemplate:
					return ExecuteOpenTemplate();
			}

			if (CurrentDataSource == null)
			{
				return AttachParentProcess;
			}

			// Connections are reloaded when no data source is active, a different one is active,
			// or the UI engine holds no connections. After SelectDataSource the active ID is
			// compared again and set directly if it still differs.
			if (ConnectionManager.DataSource == null || ConnectionManager.DataSource.ID != CurrentDataSource.ID || EngineCurrencyManager.CurrentUIEngine.Connections.Count == 0)
			{
				ActionService.SelectDataSource(CurrentDataSource.ID);

				if (ConnectionManager.DataSource.ID != CurrentDataSource.ID)
				{
					ConnectionManager.SetDataSource(CurrentDataSource);
				}

				ConnectionEngine engine = CurrentDataSource.Engine;
				ConnectionManager.LoadConnections(ref engine);

			}

			// When none of the requested sessions resolve, or none were given, only the data
			// source and optional department go to AutoOpenManager. Null is then returned, so
			// neither Open nor ChangePassword runs.
			if (CurrentConnections.IsNullOrEmpty())
			{
				AutoOpenManager.DataSourceID = CurrentDataSource.ID;

				if (!String.IsNullOrEmpty(department)
					&& CurrentDataSource != null)
				{
					AutoOpenManager.Department = department;
				}

				return null;
			}

			switch (action)
			{
				case Action.Open:
					return ExecuteOpen();
				case Action.ChangePassword:
					return ExecuteChangePassword();
			}

			return AttachParentProcess;
		}

		/// <summary>
		/// Reports on each connection and returns 0 even when some or all changes fail. A
		/// connection is saved only when newPassword is set, SetPassword returns true and the data
		/// source still resolves. Each read of CurrentConnections queries the engine again.
		/// </summary>
		private static int ExecuteChangePassword()
		{
			if (CurrentConnections.IsNullOrEmpty())
				return AttachParentProcess;

			foreach (Connection connection in CurrentConnections)
			{
				if (newPassword != null && connection.SetPassword(newPassword) && CurrentDataSource != null)
				{
					CurrentDataSource.Engine.SaveConnection(connection, null, true);
					WriteLine(String.Format("Password changed for {0}.", connection.Name));
				}
				else
				{
					WriteLine(String.Format("The password can't be changed for {0}.", connection.Name));
				}
			}

			return 0;
		}

		/// <summary>
		/// Uses the raw GUID list rather than CurrentConnections, so the IDs need not resolve here;
		/// it only records them with the close flag.
		/// </summary>
		private static int? ExecuteClose()
		{
			if (connectionIDs.IsNullOrEmpty())
				return AttachParentProcess;

			AutoOpenManager.ConnectionIDs = connectionIDs;
			AutoOpenManager.Close = true;
			return 0;
		}

		/// <summary>
		/// Needs no data source; stores the filter text and tab, then returns null so the work is
		/// left to AutoOpenManager.
		/// </summary>
		private static int? ExecuteFilter()
		{
			AutoOpenManager.Filter = filter;
			AutoOpenManager.DashboardTab = tabPage;

			return null;
		}

		/// <summary>
		/// Embedded connections and password-manager entries are queued on AutoOpenManager to open
		/// later. All other connections are opened or brought into focus here. exitCode stays 0
		/// only if every connection was opened directly. Any queued, focused or reconnected one
		/// turns it to null.
		/// </summary>
		private static int? ExecuteOpen()
		{
			if (CurrentConnections.IsNullOrEmpty())
				return AttachParentProcess;

			int? exitCode = 0;
			// This local list hides the static field of the same name and collects only the queued
			// IDs.
			List<Guid> connectionIDs = new List<Guid>();
			AutoOpenManager.Action = ProtocolHandlerAction.Embedded;

			foreach (Connection connection in CurrentConnections)
			{
				if (connection.OpenEmbedded || connection.ConnectionType == ConnectionType.PasswordManager)
				{
					AutoOpenManager.DataSourceID = CurrentDataSource.ID;
					connectionIDs.Add(connection.ID);
					exitCode = null;
				}
				else
				{
					if (!OptionManager.Options.OpenSessionShortcutSilent)
						WriteLine(String.Format("Opening session {0}...", connection.Name), false);

					// A new session is opened unless multiple connections are disallowed and the
					// existing one can be focused. Multiple connections are allowed when the entry
					// says True, or says Default while the global option is on. For example, with
					// the option on and the entry at Default, a fresh session opens even if one is
					// already running.
					if (!((OptionManager.Options.AllowMultipleConnectionPerSession && connection.MetaInformation.AllowMultipleConnections == DefaultBoolean.Default) || connection.MetaInformation.AllowMultipleConnections == DefaultBoolean.True)
						&& ConnectionManager.CanFocusConnection(EngineCurrencyManager.JumpEngine, connection, false))
					{
						// With reconnect-on-double-click enabled and a closable session, the
						// existing session is reconnected instead of merely focused.
						if (OptionManager.Options.ReconnectOnDoubleClick && ConnectionManager.CanCloseConnection(EngineCurrencyManager.JumpEngine, connection))
						{
							ActionService.Reconnect(EngineCurrencyManager.JumpEngine, connection);
						}
						else
						{
							ConnectionManager.FocusConnection(connection);
						}

						exitCode = null;
					}
					else
					{
						OpenConnectionParameter openConnectionParameter = new OpenConnectionParameter(OpenConnectionMode.Normal);

						// Only the TicketNumber and Comment keys of any stored opening attributes
						// are copied onto the open parameters.
						if (AutoOpenManager.OpeningAttributes != null)
						{
							Dictionary<string, string> openingAttributes = AutoOpenManager.OpeningAttributes;

							if (openingAttributes.ContainsKey("TicketNumber"))
								openConnectionParameter.TicketNumber = openingAttributes["TicketNumber"];

							if (openingAttributes.ContainsKey("Comment"))
								openConnectionParameter.Comment = openingAttributes["Comment"];
						}

						ConnectionManager.OpenConnection(EngineCurrencyManager.JumpEngine, connection, openConnectionParameter, (IForm)null);
					}
				}
			}

			// These settings are stored after the loop whichever branches ran; if every connection
			// was opened directly, the ID list is empty.
			AutoOpenManager.ConnectionIDs = connectionIDs.ToArray();
			AutoOpenManager.DashboardTab = tabTitle;
			AutoOpenManager.TabTitle = tabTitle;
			AutoOpenManager.DashboardTab = tabPage;
			AutoOpenManager.HostName = hostName;
			AutoOpenManager.PortText = port;
			AutoOpenManager.UserName = userName;
			AutoOpenManager.Domain = domain;
			AutoOpenManager.Password = password.ToSecureString();
			AutoOpenManager.OpenConnectionMode = openConnectionMode;

			return exitCode;
		}

		/// <summary>
		/// Needs both a template ID and a host. The template is looked up locally. An embedded
		/// template passes every value to AutoOpenManager and returns null. Otherwise a quick
		/// connect starts with templateID as its type and returns 0 on success or -1 on failure.
		/// </summary>
		private static int? ExecuteOpenTemplate()
		{
			if (String.IsNullOrEmpty(templateID) || String.IsNullOrEmpty(hostName))
			{
				WriteError(
					"Invalid parameters for template connection",
					"Both /Template and /Host are required",
					"RemoteDesktopManager.exe /Template:RDP /Host:server.example.com");
				return AttachParentProcess;
			}

			Connection template = TemplateManager.FindLocalTemplate(templateID, false);

			if (template == null)
				return AttachParentProcess;

			if (template.OpenEmbedded)
			{
				AutoOpenManager.TemplateID = templateID;
				AutoOpenManager.DashboardTab = tabPage;
				AutoOpenManager.TabTitle = tabTitle;
				AutoOpenManager.HostName = hostName;
				AutoOpenManager.PortText = port;
				AutoOpenManager.UserName = userName;
				AutoOpenManager.Domain = domain;
				AutoOpenManager.Password = password.ToSecureString();
				AutoOpenManager.Action = ProtocolHandlerAction.Embedded;

				return null;
			}
			else
			{
				QuickConnectParameter quickConnectParameter = new QuickConnectParameter();
				quickConnectParameter.TabTitle = tabTitle;
				quickConnectParameter.HostName = hostName;
				quickConnectParameter.PortString = port;
				quickConnectParameter.UserName = userName;
				quickConnectParameter.Domain = domain;
				quickConnectParameter.Password = password.ToSecureString();
				quickConnectParameter.QuickConnectType = templateID;

				if (QuickConnectManager.QuickConnect(EngineCurrencyManager.JumpEngine, quickConnectParameter))
					return 0;
			}

			return AttachParentProcess;
		}

		/// <summary>
		/// Chooses which entry of a loaded file to open. A single entry is returned as is.
		/// Otherwise it takes the first non-group entry whose type the jump engine can open, then
		/// the first logical group, and otherwise null. For example, [group, RDP] gives RDP, and
		/// [group, unsupported type] gives the group.
		/// </summary>
		private static Connection FindMainConnection(Connection[] connections)
		{
			if (connections.IsNullOrEmpty())
			{
				return null;
			}

			if (connections.Length == 1)
			{
				return connections[0];
			}

			foreach (Connection connection in connections)
			{
				if (connection.ConnectionType != ConnectionType.LogicalGroup
					&& ConnectionTypeManager.SupportOpen(EngineCurrencyManager.JumpEngine, connection.ConnectionType, connection.ConnectionSubType))
				{
					return connection;
				}
			}

			foreach (Connection connection in connections)
			{
				if (connection.ConnectionType == ConnectionType.LogicalGroup)
				{
					return connection;
				}
			}

			return null;
		}

		private static void Init()
		{
			if (commandLineManager == null)
				return;

			// Help is one option with two aliases, so either /Help or /? sets it.
			commandLineManager.RegisterCommandLineSwitch(new BoolCommandLineOption(new[] { SwitchHelp1, SwitchHelp2 }));
			commandLineManager.RegisterCommandLineSwitch(new BoolCommandLineOption(new[] { SwitchClose }));
			commandLineManager.RegisterCommandLineSwitch(new BoolCommandLineOption(new[] { SwitchCloseOnDisconnect }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchFilter }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchDataSource }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchDepartment }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchSession }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchChangePassword }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchHost }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchPort }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchUsername }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchDomain }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchPassword }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchTabPage }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchTabTitle }));
			commandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchTemplate }));
			CommandLineManager.RegisterCommandLineSwitch(new ValueCommandLineOption(new[] { SwitchOpenConnectionMode }));
		}

		/// <summary>
		/// Reads switches in a fixed priority order and returns false only for a malformed GUID or
		/// a template without a host. Data source and session IDs are read before Close so that
		/// Close can use them. Close then wins over everything, Filter comes next, then
		/// ChangePassword, then Template, with Open as the default.
		/// </summary>
		private static bool ParseParameters()
		{
			var switchHelp = CommandLineManager.GetCommandLineOptionBySwitch(SwitchHelp1);
            if (switchHelp == null)
				switchHelp = CommandLineManager.GetCommandLineOptionBySwitch(SwitchHelp2);
            if (switchHelp.Found)
			{
				helpFound = true;
			}

			var switchCloseOnDisconnect = CommandLineManager.GetCommandLineOptionBySwitch(SwitchCloseOnDisconnect);
			if (switchCloseOnDisconnect != null && switchCloseOnDisconnect.Found)
			{
				AutoOpenManager.CloseOnDisconnnect = true;
			}

			var switchDataSource = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchDataSource);

			if (switchDataSource != null && switchDataSource.Values.Length > 0)
			{
                try
                {
                    // The Guid constructor throws on malformed text, and the catch turns that into
                    // an error message and false. Department is read only when a data source is
                    // given.
                    dataSourceID = new Guid(switchDataSource.Values[0]);
                    var switchDepartment = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchDepartment);
                    if (switchDepartment != null && switchDepartment.Values.Length > 0)
                    {
                        department = switchDepartment.Values[0];
                    }
                }
                catch
                {
                    WriteError(
                        "Invalid data source ID",
                        "Data source ID must be a valid GUID",
                        "RemoteDesktopManager.exe /DataSource:12345678-1234-1234-1234-123456789abc /Session:{session-guid}");
                    return false;
                }
			}

			var switchSession = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchSession);

			if (switchSession != null && switchSession.Values.Length > 0)
			{
				try
				{
					// The session value may list several GUIDs separated by semicolons, and empty
					// pieces are dropped, so "A;;B;" gives two IDs. One bad piece fails the whole
					// list and leaves connectionIDs as it was.
					string[] ids = StringUtils.NullToEmpty(switchSession.Values[0]).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
					List<Guid> guids = new List<Guid>();

					foreach (string id in ids)
					{
						guids.Add(new Guid(id));
					}

					connectionIDs = guids.ToArray();
				}
				catch
				{
					WriteError(
						"Invalid database ID",
						"Database ID must be a valid GUID",
						"RemoteDesktopManager.exe /Database:12345678-1234-1234-1234-123456789abc");
					return false;
				}
			}

			var switchClose = CommandLineManager.GetCommandLineOptionBySwitch(SwitchClose);

			if (switchClose != null && switchClose.Found)
			{
				action = Action.Close;
				return true;
			}

			// The tab page is read before the filter check so ExecuteFilter can store it.
			var switchTabPage = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchTabPage);

			if (switchTabPage != null && switchTabPage.Values.Length > 0)
			{
				tabPage = switchTabPage.Values[0];
			}

			var switchFilter = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchFilter);

			if (switchFilter != null && switchFilter.Values.Length > 0)
			{
				filter = switchFilter.Values[0];
				action = Action.Filter;
				return true;
			}

			var switchChangePassword = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchChangePassword);
			var switchTemplate = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchTemplate);
			var switchHost = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchHost);
			var switchPort = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchPort);
			var switchUserName = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchUsername);
			var switchDomain = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchDomain);
			var switchPassword = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchPassword);
			var switchOpenConnectionMode = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchOpenConnectionMode);

			if (switchHost != null && switchHost.Values.Length > 0)
			{
				hostName = switchHost.Values[0];
			}

			if (switchPort != null && switchPort.Values.Length > 0)
			{
				port = switchPort.Values[0];
			}

			if (switchUserName != null && switchUserName.Values.Length > 0)
			{
				userName = switchUserName.Values[0];
			}

			if (switchDomain != null && switchDomain.Values.Length > 0)
			{
				domain = switchDomain.Values[0];
			}

			if (switchPassword != null && switchPassword.Values.Length > 0)
			{
				password = switchPassword.Values[0];
			}

			// Falls back to Normal when the switch is missing, empty or not accepted by
			// Enum.TryParse. That overload is case-sensitive, and it accepts a numeric string even
			// when no named value matches.
			if (switchOpenConnectionMode == null || switchOpenConnectionMode.Values.Length <= 0 || !Enum.TryParse(switchOpenConnectionMode.Values[0], out openConnectionMode))
			{
				openConnectionMode = OpenConnectionMode.Normal;
			}

			var switchTabTitle = (ValueCommandLineOption)CommandLineManager.GetCommandLineOptionBySwitch(SwitchTabTitle);

			if (switchTabTitle != null && switchTabTitle.Values.Length > 0)
			{
				tabTitle = switchTabTitle.Values[0];
			}

			// ChangePassword takes priority over Template when both switches are given.
			if (switchChangePassword != null && switchChangePassword.Values.Length > 0)
			{
				newPassword = switchChangePassword.Values[0];
				action = Action.ChangePassword;
			}
			else if (switchTemplate != null && switchTemplate.Values.Length > 0)
			{
				// A template needs a host; ExecuteOpenTemplate checks this again before it
				// connects.
				if (switchHost == null || switchHost.Values.Length == 0)
				{
					WriteError(
						"The hostname must be specified",
						"When using /ConnectionFileName, you must provide a /Host parameter",
						"RemoteDesktopManager.exe /ConnectionFileName:connection.rdm /Host:server.example.com");

					return false;
				}

				templateID = switchTemplate.Values[0];
				action = Action.OpenTemplate;
			}
			else
			{
				action = Action.Open;
			}

			return true;
		}

		/// <summary>
		/// Extensions are compared after upper-casing both sides, so ".RDM" and ".rdm" match. .rdm
		/// and .rdmj files must hold XML text; anything else is reported as an encrypted file. .rdp
		/// files are imported into a new embedded remote desktop connection. Any other extension,
		/// or a failed .rdp import, shuts the application down and returns 0.
		/// </summary>
		private static int? ProcessSingleFileArgument(string argument)
		{
			var file = argument;
			string extension = StringUtils.NullToEmpty(Path.GetExtension(file)).ToUpper();

			if (extension == ".rdm".ToUpper() || extension == ".rdmj".ToUpper())
			{
				string content = file.ReadAllText();

				if (!Utils.SerializationUtils.IsXml(content))
				{
					UIService.ShowErrorMessage(MsgResources.UnableToOpenEncryptedFile);
					return AttachParentProcess;
				}

				Connection[] connections;
				try
				{
					connections = SerializationManager.LoadObjectFromString(content, typeof(Connection[])) as Connection[];
				}
				catch (InvalidOperationException)
				{
					// An InvalidOperationException from deserialization leaves no connections,
					// which leads to the -1 return below.
					connections = null;	// XML of another shape: no entries
				}

				if (extension == ".rdmj".ToUpper())
				{
					try
					{
						// The content is already in memory, so the .rdmj file is deleted whether
						// or not it parsed, and delete failures are ignored.
						File.Delete(file);
					}
					catch
					{
					}
				}

				// A null or empty result falls through to the -1 return.
				if (connections?.Any() ?? false)
				{
					Connection connection = FindMainConnection(connections);

					if (connection == null)
						return AttachParentProcess;

					if (connection.OpenEmbedded)
					{
						// The chosen connection is handed over together with the whole file's list
						// as linked connections.
						AutoOpenManager.Connection = connection;
						AutoOpenManager.LinkedConnections = connections;
						AutoOpenManager.Action = ProtocolHandlerAction.Embedded;

						return null;
					}
					else
					{
						ConnectionManager.OpenConnection(EngineCurrencyManager.JumpEngine, connection, OpenConnectionMode.Normal);
						return 0;
					}
				}

				return AttachParentProcess;
			}
			else if (extension == ".rdp".ToUpper())
			{
				Connection connection = ConnectionManager.CreateConnectionInstance(EngineCurrencyManager.JumpEngine, ConnectionType.RemoteDesktop);
				connection.DisplayMode = ConnectionDisplayMode.Embedded;

				if (ImportExportManager.ImportFromRDPFile(connection, file))
				{
					AutoOpenManager.Connection = connection;
					return null;
				}
			}

			try
			{
				// Exceptions from this first shutdown call are logged rather than passed on.
				Application.Shutdown();
			}
			catch (Exception exception)
			{
				LogManager.LogError(exception);
			}

			Application.Shutdown();
			return 0;
		}

		private static int ShowHelp()
		{
			WriteLine(CommandLineManager.Usage);
			// Help always ends with -1 after the usage text is printed.
			return -1;
		}

		private static void WriteLine(string value, bool disableUI = true)
		{
			// Every message goes to the debug log as well as standard output.
			LogManager.LogDebug(value, DebugLevel.Basic, false);
			Console.WriteLine(value);
		}

		/// <summary>
		/// Prints the error line, then the suggestion and example only when they are non-empty,
		/// then a blank line and a pointer to the help switches.
		/// </summary>
		private static void WriteError(string error, string suggestion = null, string example = null)
		{
			WriteLine($"ERROR: {error}");

			if (!string.IsNullOrEmpty(suggestion))
			{
				WriteLine($"  → {suggestion}");
			}

			if (!string.IsNullOrEmpty(example))
			{
				WriteLine($"  Example: {example}");
			}

			WriteLine(string.Empty);
			WriteLine("Use /Help or /? to see all available options.");
		}
	}
}
