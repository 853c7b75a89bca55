/*
 * Checks the entry-type catalogue through its managers and services. It covers descriptor lookups
 * by kind and add-on, the data source kinds and the local source's file, where client programs are
 * found, and how session tools are filled in and run. It also covers connection string values,
 * folder, credential and document kinds, overrides, host and port parsing, and the log kept when
 * data entry secrets are used. Engine builds a fresh engine that most calls take. Where a call
 * gets a null engine, the test expects EngineCurrencyManager.CurrentEngine to be used instead.
 * Tests also set options and environment variables that other tests share.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // The entry-type catalogue (006): descriptors of the entry kinds, data-source kinds, installed clients.
    [Collection("App state")]
    public class EntryTypeTests : DataFolderTests
    {
        /// <summary>
        /// Each call returns a new engine holding only the given connections, so no test sees
        /// another test's entries.
        /// </summary>
        internal static RemoteDesktopManager.ConnectionEngine Engine(params Connection[] connections)
        {
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine();
            engine.Connections.AddRange(connections);
            return engine;
        }

        [Fact]
        public void AContactIsFoundByItsKindAndNamedWithItsVariables()
        {
            // Names may hold %NAME% environment variables that are expanded when the name is
            // formatted.
            Environment.SetEnvironmentVariable("RDM_TEST_COMPANY", "Contoso");
            var contact = new Connection { ConnectionType = ConnectionType.Contact, Name = "Alice (%RDM_TEST_COMPANY%)" };
            contact.MetaInformation.ContactType = ContactConnectionType.Employee;
            var service = new ContactTypeService();

            // The contact is looked up in the engine by its ID string, and %RDM_TEST_COMPANY% in
            // its name becomes the variable's value.
            Assert.Equal("Alice (Contoso)", service.FormatContactName(Engine(contact), contact.ID.ToString()));
            Assert.Equal("Employee", ContactTypeManager.Find(contact).TypeID);
            // The type ID is the kind's name prefixed with "Contact", as in "ContactDefault".
            Assert.Equal("ContactDefault", service.GetTypeID(ContactConnectionType.Default, null));
            // With no item the name is an empty string, not null.
            Assert.Equal(string.Empty, ContactTypeManager.GetSoftwareContactName(Engine(), null));
            Assert.Equal("Bob", ContactTypeManager.GetSoftwareContactName(Engine(), new SoftwareContactItem { DisplayName = "Bob" }));
        }

        [Fact]
        public void AKindWithoutDescriptorIsNotSupported()
        {
            // A kind is supported only if it has a descriptor. A named add-on that does not exist
            // makes even a known kind unsupported.
            Assert.True(ContactTypeManager.IsSupported(ContactConnectionType.Site, null));
            Assert.False(ContactTypeManager.IsSupported(ContactConnectionType.Unknown, null));
            Assert.False(ContactTypeManager.IsSupported(ContactConnectionType.Site, "NoSuchAddOn"));
            Assert.Null(ContactTypeManager.Find(new Connection { ConnectionType = ConnectionType.Skype }));
        }

        [Fact]
        public void TheDataSourceKindsAreListedAndTheLocalOneKeepsItsEntriesInAFile()
        {
            var service = new DataSourceTypeService();
            // The catalogue is expected to list 20 data source kinds. A kind is found by its class
            // name, and an unknown name gives null.
            Assert.Equal(20, service.DataSourceTypes.Length);
            Assert.Equal(typeof(XmlConnectionDataSource), service.FindType("XmlConnectionDataSource"));
            Assert.Null(service.FindType("Nothing"));

            var local = new XmlConnectionDataSource();
            service.SetDefaultSettings(local);
            // Default settings place the local source's file as Connections.xml in the default
            // data source directory.
            Assert.Equal(Path.Combine(FileManager.DataSourceDefaultDirectory, "Connections.xml"), local.FileName);

            local.FileName = Path.Combine(folder, "entries", "Connections.xml");
            Assert.Empty(local.LoadConnections());
            var entry = new Connection { Name = "Mail server", ConnectionType = ConnectionType.Contact };
            local.SaveConnections(Engine(), new[] { entry });

            // A new instance reads from disk, so the entry's ID, name and kind must have been
            // saved, not just kept in memory.
            var loaded = Assert.Single(new XmlConnectionDataSource { FileName = local.FileName }.LoadConnections());
            Assert.Equal((entry.ID, "Mail server", ConnectionType.Contact), (loaded.ID, loaded.Name, loaded.ConnectionType));
        }

        [Fact]
        public void AnInstalledClientIsFoundInTheOptionsOrAtItsUsualPlace()
        {
            // Registration is expected to describe exactly one client.
            var skype = InstallationPathManager.RegisterInstallationPaths().Single();
            var service = new InstallationPathService();
            OptionManager.Options.SkypeInstallationPath = string.Empty;
            // An empty option gives a single empty path.
            Assert.Equal(new[] { string.Empty }, InstallationPathManager.GetPaths(Engine(), skype, true, true));

            Environment.SetEnvironmentVariable("RDM_TEST_FOLDER", folder);
            OptionManager.Options.SkypeInstallationPath = "%RDM_TEST_FOLDER%;/no/such/folder";
            // The option is split on ';', and each part has its variables expanded. A folder that
            // does not exist is still listed.
            Assert.Equal(new[] { folder, "/no/such/folder" }, service.GetPaths(Engine(), skype, true, false));
            // The stored value keeps the variable unexpanded.
            Assert.Equal(new[] { "%RDM_TEST_FOLDER%", "/no/such/folder" }, skype.PathValue);
            File.WriteAllText(Path.Combine(folder, "skype.exe"), "");
            // A file in the folder is not enough while no executable name has been saved.
            Assert.False(InstallationPathManager.CheckFileNameIsValid(folder, skype));

            // the client is there once its executable is named, or once macOS knows its application bundle
            InstallationPathManager.Save(skype, "%RDM_TEST_FOLDER%", "skype.exe");
            Assert.True(InstallationPathManager.CheckFileNameIsValid("%RDM_TEST_FOLDER%", skype));
            Assert.Equal(new[] { folder }, InstallationPathManager.GetPaths(Engine(), skype, true, false));
            // Clearing the name makes the same folder invalid again.
            InstallationPathManager.Save(skype, "", null);
            Assert.False(InstallationPathManager.CheckFileNameIsValid(folder, skype));
            // Once the folder is an application directory, a bundle named after the executable
            // with ".app" appended counts as installed.
            AppKit.NSWorkspace.SharedWorkspace.ApplicationDirectories.Add(folder);
            Directory.CreateDirectory(Path.Combine(folder, "skype.exe.app"));
            Assert.True(InstallationPathManager.CheckFileNameIsValid(folder, skype));
            // An unknown client gives no path and is not configured.
            Assert.Null(service.GetPath(Engine(), "Nothing", true, true, false));
            Assert.False(service.EnsureConfigured(Engine(), "Nothing"));
        }

        [Fact]
        public void ASessionToolIsPreparedWithTheEntryAndRun()
        {
            var tool = new Connection { ConnectionType = ConnectionType.MacroTool, Name = "echo" };
            // $HOST$, $USERNAME$ and $PASSWORD$ are filled from the entry the tool runs for, and
            // exit 3 sets the exit code to check.
            tool.Tools.CommandLine = "echo '$HOST$' $USERNAME$ $PASSWORD$; exit 3";
            tool.Tools.ConnectionType = SessionToolConnectionType.CommandLine;
            var server = new Connection { Host = "db01 & co", HostUserName = "alice", HostPassword = "secret" };
            server.Tools.UserName = "tool-user";
            var engine = Engine();

            // Prepare returns a filled copy, leaving the tool itself unchanged.
            var prepared = SessionToolTypeManager.Prepare(engine, tool, server);
            // The host is inserted as it stands, with its '&' still inside the quotes of the
            // command.
            Assert.Equal("echo 'db01 & co' alice secret; exit 3", prepared.Tools.CommandLine);
            // The copy takes the entry's tool user name.
            Assert.Equal("tool-user", prepared.Tools.UserName);
            Assert.NotSame(tool, prepared);
            Assert.Equal(tool.Tools.CommandLine, SessionToolTypeManager.Prepare(engine, tool, null).Tools.CommandLine);     // without an entry: nothing to fill in

            var result = SessionToolTypeManager.Run(engine, prepared, server);
            // The shell removes the quotes, so echo prints the host, user and password with a
            // newline; the run ends with code 3 and no timeout.
            Assert.Equal((3, "db01 & co alice secret\n", false), (result.ExitCode, result.Output, result.TimedOut));
            // Both lookups are expected to return the same descriptor object.
            Assert.Same(SessionToolTypeManager.Find(engine, SessionToolConnectionType.CommandLine, ""), engine.Descriptor.FindSessionToolConnectionType(SessionToolConnectionType.CommandLine, null));
        }

        [Fact]
        public void OnlySessionToolsWithARunnerRunAndWindowsToolsAreNotSupported()
        {
            var service = new SessionToolConnectionTypeService();
            // Only the command-line kind has a runner. Running an AppleScript tool therefore gives
            // null.
            Assert.True(service.CanExecute(Engine(), SessionToolConnectionType.CommandLine));
            Assert.False(service.CanExecute(Engine(), SessionToolConnectionType.AppleScript));
            Assert.Null(SessionToolTypeManager.Run(Engine(), new Connection { Tools = { ConnectionType = SessionToolConnectionType.AppleScript } }, null));

            // Support is separate from running: AppleScript is supported, while VBScript and an
            // AppleScript tool naming an add-on are not.
            Assert.True(SessionToolTypeManager.IsSupported(Engine(), new ToolConnection { ConnectionType = SessionToolConnectionType.AppleScript }));
            Assert.False(SessionToolTypeManager.IsSupported(Engine(), new ToolConnection { ConnectionType = SessionToolConnectionType.VBScript }));
            Assert.False(SessionToolTypeManager.IsSupported(Engine(), new ToolConnection { ConnectionType = SessionToolConnectionType.AppleScript, ConnectionSubType = "AddOn" }));
            Assert.False(SupportManager.IsAddSupport(SessionToolTypeManager.Find(null, SessionToolConnectionType.WMI, null)));
        }

        [Fact]
        public void AConnectionStringValueIsReadAndChangedTheWayItsClientReadsIt()
        {
            var service = new ConnectionStringService();
            var sql = "Server=db01;uid=sa;Database=main";

            // "uid" is recognised as a user ID name. With no password key in the string, the
            // lookup gives null.
            Assert.Equal("sa", service.GetParamValueFromConnectionString(sql, service.UserIdParamNames));
            Assert.Null(service.GetParamValueFromConnectionString(sql, service.PasswordParamNames));
            // Updating lower-cases the existing keys and adds "Password" at the end when it is
            // missing. For SqlClient a value holding ';' is wrapped in double quotes. For example,
            // "Server=db01;uid=sa;Database=main" becomes
            // "server=db01;uid=admin;database=main;Password=\"p;w\"".
            Assert.Equal("server=db01;uid=admin;database=main;Password=\"p;w\"", service.UpdateConnectionStringToNewValue(
                service.UpdateConnectionStringToNewValue(sql, service.UserIdParamNames, "admin", ConnectionStringDataProviderType.SqlClient),
                service.PasswordParamNames, "p;w", ConnectionStringDataProviderType.SqlClient));
            // For ODBC the value is wrapped in braces instead, and the existing pwd key is kept
            // and lower-cased.
            Assert.Equal("driver={PostgreSQL};pwd={p;w}", service.UpdateConnectionStringToNewValue("Driver={PostgreSQL};Pwd=old", service.PasswordParamNames, "p;w", ConnectionStringDataProviderType.Odbc));
            // Reading the value back strips the braces.
            Assert.Equal("p;w", service.GetParamValueFromConnectionString("driver={PostgreSQL};pwd={p;w}", service.PasswordParamNames));

            // The first provider listed for the PostgreSQL data source maps back to Npgsql. An
            // unknown data source lists no providers.
            var provider = service.GetDataProvidersDisplayNamesFromDataSource(service.GetDataSourceTypeFromDisplayName("PostgreSQL"))[0];
            Assert.Equal(ConnectionStringDataProviderType.Npgsql, service.GetDataProviderTypeFromDisplayName(provider));
            Assert.Empty(service.GetDataProvidersDisplayNamesFromDataSource(ConnectionStringDataSourceType.Unknown));
        }

        [Fact]
        public void FolderAndCredentialKindsAreFoundAndAFolderGivesItsMachinesHost()
        {
            // This local variable hides the base class's data folder field for the rest of the
            // test.
            var folder = new Connection { ConnectionType = ConnectionType.Group, Host = "srv01:8443", HostUserName = "admin" };
            folder.GroupDetails.GroupType = GroupConnectionType.Server;
            var groups = new GroupConnectionTypeService();
            var credential = new Connection { ConnectionType = ConnectionType.Credential, Credentials = { CredentialType = CredentialResolverConnectionType.PrivateKey } };

            Assert.Equal("GroupServer", groups.Find(Engine(), folder.GroupDetails.GroupType, null).TypeID);
            Assert.Null(groups.Find(Engine(), GroupConnectionType.Unknown, null));
            // The folder's host is returned with its port text, yet the port read from it is
            // expected to be 0.
            Assert.Equal(("srv01:8443", "admin", 0), (groups.GetHostWithPort(Engine(), folder), groups.GetHostUserName(Engine(), folder), groups.GetHostPort(Engine(), folder)));
            Assert.Equal("CredentialPrivateKey", new CredentialTypeService().Find(Engine(), credential).TypeID);
            // A folder is not a credential, so no credential kind is found for it.
            Assert.Null(new CredentialTypeService().Find(Engine(), folder));
        }

        [Fact]
        public void DocumentKindsAreListedAndFoundByFileAndAnEntrysDocumentIsPrepared()
        {
            var service = new DocumentTypeService();
            // The catalogue is expected to list 28 document kinds.
            Assert.Equal(28, service.Descriptors.Length);
            // The file extension is matched regardless of case, so ".PDF" finds the PDF kind; a
            // name without an extension finds none.
            Assert.Equal(DocumentConnectionType.Pdf, service.Find(Engine(), "/tmp/Report.PDF").ConnectionType);
            Assert.Null(service.Find(Engine(), "notes"));
            // A zip archive is expected to map to ActiveDocument.
            Assert.Equal(DocumentConnectionType.ActiveDocument, service.GetDocumentTypeFromExtension("archive.zip"));
            // An unknown kind gets the "*" filter.
            Assert.Equal(new[] { "*" }, service.GetFilter(Engine(), DocumentConnectionType.Unknown, ""));

            var entry = new Connection { ConnectionType = ConnectionType.Document, Name = "Notes" };
            entry.Document.DocumentType = DocumentConnectionType.Text;
            entry.Document.DocumentDataMode = DocumentDataMode.Data;
            // The file name comes from the test's own folder name, so each run writes a different
            // file.
            entry.Document.Filename = Path.GetFileName(folder) + ".txt";
            entry.Document.Data = "first line"u8.ToArray();
            Assert.True(service.IsEditor(entry));
            Assert.Equal("first line", service.ExportDocumentToText(Engine(), entry));

            // Preparing writes the document's bytes to a file that starts read-only.
            var file = service.PrepareDocument(Engine(), entry);
            Assert.Equal("first line", File.ReadAllText(file));
            Assert.True(new FileInfo(file).IsReadOnly);
            // Opening in default mode clears read-only; Reload sets it again.
            service.SetReadOnlyStateOnOpen(Engine(), entry, file, OpenConnectionMode.Default);
            Assert.False(new FileInfo(file).IsReadOnly);
            service.SetReadOnlyStateOnOpen(Engine(), entry, file, OpenConnectionMode.Reload);
            Assert.True(new FileInfo(file).IsReadOnly);

            entry.Document.DocumentDataMode = DocumentDataMode.AttachmentDBV2;
            // In AttachmentDBV2 mode this engine is expected to give no bytes.
            Assert.Null(service.ExportDocumentToBytes(Engine(), entry));
            entry.Document.DocumentDataMode = DocumentDataMode.Filename;
            entry.Document.Filename = file;
            // In Filename mode the text is read from the file named by the entry.
            Assert.Equal("first line", service.ExportDocumentToString(Engine(), entry));
            // Read-only is cleared before the file is deleted.
            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
        }

        [Fact]
        public void OverridesOfThisMachineAndOfTheUserReplaceAnEntrysHostAndCredentials()
        {
            var service = new ConnectionOverrideService();
            var engine = Engine();
            var entry = new Connection { Host = "srv01", HostUserName = "alice" };
            OptionManager.LoadSensitiveOptions();
            // The override replaces only the host of the entry with that ID.
            service.SetLocalConnectionOverrides(new[] { new BaseConnectionOverride { ConnectionID = entry.ID.ToString(), Host = "10.0.0.5" } });
            // The saver string is cleared before the options load again, and the override is
            // expected to be found after that load.
            ConnectionOverrideManager.ConnectionLocalOverridesSaverString = null;
            OptionManager.LoadSensitiveOptions();

            Assert.True(service.HasOverride(engine, entry));
            Assert.False(service.HasCredentialsOverride(entry, engine.Context));
            // A host-only override is expected to report no setting override mode.
            Assert.Equal(ConnectionSettingOverrideMode.None, service.GetOverrideMode(engine, entry));
            // Adding user name and password in Context mode makes the mode User.
            service.AddConnectionOverride(engine, entry, new BaseConnectionOverride { UserName = "bob", Password = "pw" }, OverrideMode.Context);
            Assert.Equal(ConnectionSettingOverrideMode.User, service.GetOverrideMode(engine, entry));

            var copy = new Connection { ID = entry.ID, Host = "srv01", HostUserName = "alice" };
            // Template mode applies the host only and leaves the user name as it was.
            service.ApplyOverride(engine, copy, OverrideMode.Template);
            Assert.Equal(("10.0.0.5", "alice"), (copy.Host, copy.HostUserName));
            // With applyCredentials false the user name stays as well.
            service.ApplyOverride(engine, copy, OverrideMode.Automatic, applyCredentials: false);
            Assert.Equal("alice", copy.HostUserName);
            // Context mode applies host, user name and password together.
            service.ApplyOverride(engine, copy, OverrideMode.Context);
            Assert.Equal(("10.0.0.5", "bob", "pw"), (copy.Host, copy.HostUserName, copy.HostPassword));
            Assert.True(service.HasCredentialsOverride(entry, engine.Context, OverrideMode.Automatic));
        }

        [Fact]
        public void AnEntrysKindIsFoundAndSupportedUnlessItHasNoDescriptor()
        {
            var engine = Engine();
            var rdp = new Connection { ConnectionType = ConnectionType.RDP };
            // The credit card entry comes from the data entry manager and is expected to have a
            // descriptor of its own.
            var card = DataEntryConnectionTypeManager.CreateConnection(engine, DataEntryConnectionType.CreditCard);

            Assert.True(ConnectionTypeManager.IsSupported(engine, rdp));
            Assert.IsType<RDPConnectionTypeDescriptor>(ConnectionTypeManager.GetDescriptor(engine, rdp));
            // The engine's descriptor lookup and the service are expected to return the same
            // object.
            Assert.Same(engine.Descriptor.FindConnectionTypeDescriptor(rdp), new ConnectionTypeService().Find(engine, ConnectionType.RDP, null));
            Assert.Contains(ApplicationManager.ConnectionTypeDescriptors, d => d.TypeID == "VNC");
            Assert.True(ConnectionTypeManager.IsSupported(engine, card));
            Assert.IsType<DataEntryCreditCardConnectionTypeDescriptor>(ConnectionTypeManager.GetDescriptor(engine, card));
            // A kind without a descriptor is unsupported, and GetHost returns an empty string for
            // it even when Host is set.
            Assert.False(ConnectionTypeManager.IsSupported(engine, new Connection { ConnectionType = ConnectionType.Skype }));
            Assert.IsType<ConnectionSyncTypeDescriptor>(ConnectionTypeManager.GetDescriptor(engine, new Connection { ConnectionType = ConnectionType.SyncProfile }));
            Assert.Equal("SyncBitwarden", new SyncTypeService().GetTypeID(SyncConnectionType.Bitwarden, null));
            Assert.False(ConnectionTypeManager.IsSupported(engine, ConnectionType.RDP, "NoSuchAddOn"));
            Assert.Equal(string.Empty, ConnectionTypeManager.GetHost(engine, new Connection { ConnectionType = ConnectionType.Skype, Host = "h" }));
        }

        [Fact]
        public void AnEntrysHostPortAndCredentialsAreReadAndSetTheWayItsKindKeepsThem()
        {
            var engine = Engine();
            var rdp = new Connection { ConnectionType = ConnectionType.RDP };
            // The text "server01:3390" is split into host and port when it is stored.
            ConnectionTypeManager.SetHostWithPort(engine, rdp, "server01:3390");
            ConnectionTypeManager.SetHostUserName(engine, rdp, "alice");
            ConnectionTypeManager.SetHostDomain(engine, rdp, "CORP");
            ConnectionTypeManager.SetHostPassword(engine, rdp, "s3cret");
            // The credential info gathers the user name, domain and password just set.
            var info = ConnectionTypeManager.GetHostCredentialInfo(engine, rdp, null, new CredentialResolveParameters(rdp));

            Assert.Equal(("server01", 3390, "server01:3390"), (ConnectionTypeManager.GetHost(engine, rdp), ConnectionTypeManager.GetHostPort(engine, rdp), ConnectionTypeManager.GetHostWithPort(engine, rdp)));
            Assert.Equal(("alice", "CORP", "s3cret"), (info.UserName, info.Domain, info.Password));
            EngineCurrencyManager.CurrentEngine = engine;
            try
            {
                // Passing a null engine makes the call use the current engine, set just above and
                // cleared in finally.
                Assert.Equal("s3cret", ConnectionTypeManager.GetHostPassword(null, rdp));    // the engine in use
            }
            finally
            {
                EngineCurrencyManager.CurrentEngine = null;
            }

            var web = new Connection { ConnectionType = ConnectionType.WebBrowser, WebBrowserUrl = "https://portal.test:8443/login" };
            // For a web entry, host and port come from the URL, here portal.test and 8443.
            Assert.Equal(("portal.test", 8443), (ConnectionTypeManager.GetHost(engine, web), ConnectionTypeManager.GetHostPort(engine, web)));

            var credential = new Connection { ConnectionType = ConnectionType.Credential };
            credential.Credentials.UserName = "bob";
            // In Resolved mode a credential entry gives its own user name.
            Assert.Equal("bob", ConnectionTypeManager.GetHostCredentialInfo(engine, credential, null, new CredentialResolveParameters(credential) { CredentialResolveMode = CredentialResolveMode.Resolved }).UserName);

            var card = DataEntryConnectionTypeManager.CreateConnection(engine, DataEntryConnectionType.CreditCard);
            card.DataEntry.WebUserName = "carol";
            // A data entry's user name is its web user name, and its port is 0.
            Assert.Equal(("carol", 0), (ConnectionTypeManager.GetHostUserName(engine, card), ConnectionTypeManager.GetHostPort(engine, card)));
        }

        /// <summary>
        /// The kind's default port is left out when the host is written back: RDP with 3389 and VNC
        /// with 5900. A bare IPv6 address is not split on its colons. A bracketed one with another
        /// port keeps its brackets, and spaces around a host are trimmed.
        /// </summary>
        [Theory]
        [InlineData(ConnectionType.RDP, "server01:3389", "server01", 3389, "server01")]
        [InlineData(ConnectionType.RDP, "fe80::1", "fe80::1", 3389, "fe80::1")]
        [InlineData(ConnectionType.SSHShell, "[fe80::1]:2222", "fe80::1", 2222, "[fe80::1]:2222")]
        [InlineData(ConnectionType.VNC, " server02 ", "server02", 5900, "server02")]
        public void AHostWithPortIsSplitAndTheKindsDefaultPortLeftOut(ConnectionType type, string given, string host, int port, string written)
        {
            var engine = Engine();
            var connection = new Connection { ConnectionType = type };

            ConnectionTypeManager.SetHostFull(engine, connection, given);

            Assert.Equal((host, port, written), (ConnectionTypeManager.GetHost(engine, connection), ConnectionTypeManager.GetHostPort(engine, connection), ConnectionTypeManager.GetHostFull(engine, connection)));
        }

        [Fact]
        public void CopyingOrViewingADataEntrysSecretsIsLogged()
        {
            var engine = Engine();
            var card = new DataEntryConnectionTypeService().CreateConnection(engine, DataEntryConnectionType.CreditCard);
            card.Name = "Visa";

            DataEntryConnectionTypeManager.TouchCopyPassword(engine, card, new OpenSessionComment { Comment = "audit" }, "PIN");
            DataEntryConnectionTypeManager.TouchViewSensitiveData(engine, card);
            // With no engine or entry nothing is logged, so the log holds two lines.
            DataEntryConnectionTypeManager.TouchCopyUserName(engine, null, null, null);

            var log = File.ReadAllLines(FileManager.ConnectionLogFileName);
            Assert.Equal(2, log.Length);
            // Each log line is tab-separated: the entry's ID, its name, the action, the message
            // with the copied field in brackets, then the comment.
            Assert.Contains($"{card.ID}\tVisa\tDataEntryCopyPassword\tCopied password to clipboard [PIN]\taudit", log[0]);
            Assert.Contains("DataEntryViewSensitiveData\tSensitive data viewed", log[1]);
            Assert.True(card.DataEntry.HasType(DataEntryConnectionType.CreditCard));
        }
    }
}
