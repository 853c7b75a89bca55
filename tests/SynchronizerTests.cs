/*
 * Runs the CSV, Bitwarden and VMware synchronizers end to end and then checks the results
 * processor on its own. Each test builds a synchronizer entry whose Sync settings steer the run.
 * Run then calls Sync to fill a SyncConnectionResult and hands it to
 * SynchronizerResultsProcessor.ProcessResult, which applies the actions through SyncContext and
 * returns the log. SyncContext's Entries list is the only store, so assertions read created,
 * updated, moved or deleted connections straight from it, while Messages collects the error text.
 * xUnit makes a new class instance per test, so each test gets a fresh temporary folder and
 * context, and Dispose removes the folder.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Synchronizers;

namespace Daldevel.Tests
{
    // The synchronizers' caller hands in its execution context: this one keeps the data source's entries in a list.
    class SyncContext : IBitwardenSynchronizerExecutionContext, IVMWareSynchronizerExecutionContext
    {
        /// <summary>
        /// Every connection the processor saves lands here, and FindConnection, GetAllConnections
        /// and the group lookups all read this same list, so a second Run sees what the first one
        /// saved.
        /// </summary>
        public readonly List<Connection> Entries = new List<Connection>();
        /// <summary>
        /// Collects error text from LogError, ShowErrorMessage and each LogSilentError overload in
        /// call order, so tests can assert both the count and the last message.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Each tag is stored as name, colon, tag (for example router:Ops), so one flat list
        /// records which entry got which tag.
        /// </summary>
        public readonly List<string> Tags = new List<string>();

        public void AddTag(string tag, Connection connection) => Tags.Add(connection.Name + ":" + tag);
        /// <summary>
        /// Ignores the credential mode and the initialized flag and returns each distinct Folder
        /// value among the vault's accounts.
        /// </summary>
        public string[] GetFolders(BitwardenCredentialMode credentialMode, bool isInitialized, PasswordManagerAccess.Bitwarden.Vault vault) => vault.Accounts.Select(a => a.Folder).Distinct().ToArray();
        public string GetBitwardenDeviceId() => "device-1";
        public void ShowWaitProgress(string message) { }
        public void HideWaitProgress() { }
        public Connection? FindConnection(Guid id) => Entries.FirstOrDefault(c => c.ID == id);
        public VMWareConsoleType GetVMWareConsoleType(Connection syncConnection) => VMWareConsoleType.Fusion;

        public bool AllowVirtualGroups => false;
        public void AddLog(Connection source, string message) { }
        public Connection? ApplyVariables(Connection connection) => connection;
        public void BeginBatch() { }
        public void EndBatch() { }
        public bool CanProcessResults(SyncConnectionResult result) => true;
        /// <summary>
        /// The type template ignores the group type and carries only the path;
        /// CreateGroupConnection below also names the group after the last path segment, so
        /// Servers\Web becomes a group named Web.
        /// </summary>
        public Connection? CreateDefaultTypeTemplate(GroupConnectionType type, string groupPath) => new Connection { ConnectionType = ConnectionType.Group, Group = groupPath };
        public Connection? CreateGroupConnection(string groupPath) => new Connection { ConnectionType = ConnectionType.Group, Group = groupPath, Name = groupPath.Split('\\').Last() };
        public void DeleteConnection(Connection connection) => Entries.Remove(connection);
        public string ExpandEnvironmentVariables(string value) => Environment.ExpandEnvironmentVariables(value);
        /// <summary>
        /// Matches on the full Group path rather than the name, so two folders with the same name
        /// under different parents stay distinct.
        /// </summary>
        public Connection? FindConnectionGroup(string groupPath) => Entries.FirstOrDefault(c => c.ConnectionType == ConnectionType.Group && c.Group == groupPath);
        public Connection[] GetAllConnections() => Entries.ToArray();
        /// <summary>
        /// Returns no OTP info when the entry has no key; otherwise it returns a new OTPInfo
        /// carrying only that key.
        /// </summary>
        public OTPInfo? GetConfiguredOTPInfo(Connection connection) => connection.OTP.Key == null ? null : new OTPInfo { Key = connection.OTP.Key };
        /// <summary>
        /// The CSV test expects CreationSource to hold the synchronizer entry's IDString, so this
        /// returns the entries an earlier run of that synchronizer created.
        /// </summary>
        public Connection[] GetConnectionsFromCreationSource(string creationSource) => Entries.Where(c => c.CreationSource == creationSource).ToArray();
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, any entry in a subgroup (path starting with
        /// the group plus a backslash) matches, and the group's own entries match only when
        /// excludeGroup is false; for group A, A\B always matches, A only when not excluding, and
        /// AB never.
        /// </summary>
        public IEnumerable<Connection> GetConnectionsInGroup(string group, bool excludeGroup) => Entries.Where(c => c.Group.StartsWith(group + "\\") || !excludeGroup && c.Group == group).ToArray();
        public string GetNameExpanded(Connection connection) => connection.Name;
        /// <summary>
        /// Children are linked to their parent by a ParentID that holds the parent's IDString.
        /// </summary>
        public Connection[] GetSubConnections(Connection connection) => Entries.Where(c => c.ParentID == connection.IDString).ToArray();
        public bool HasSubConnections(Connection connection) => GetSubConnections(connection).Length > 0;
        public void HideProgress() { }
        public bool IsGroupDuplicate(Connection connection) => false;
        public bool IsMassSavingAllowed() => false;
        public void LogDebug(string message) { }
        public void LogDebug(Exception exception) { }
        public void LogError(Exception ex) => Messages.Add(ex.Message);
        public void LogInfo(string message) { }
        public void MoveSubConnections(Connection connection) { }
        public void PostProcessAction(SyncConnectionResult result) { }
        public void Refresh() { }
        /// <summary>
        /// Adds the connection only when the list doesn't already contain it, so saving an updated
        /// entry keeps a single copy, and always reports success.
        /// </summary>
        public bool SaveConnection(Connection connection)
        {
            if (!Entries.Contains(connection))
                Entries.Add(connection);
            return true;
        }
        public void SaveConnections(Connection[] connectionsToSave) => connectionsToSave.ToList().ForEach(c => SaveConnection(c));
        /// <summary>
        /// Accepts every proposed match unchanged and reports the dialog as confirmed.
        /// </summary>
        public bool ShowMatchingDialog(List<SyncMatchEntry> entries, out List<SyncMatchEntry> selectedEntries)
        {
            selectedEntries = entries;
            return true;
        }
        public void ShowProgress(string message, int current, int total) { }
        public void ShowWaitProgress(string v, WaitProgressMode statusbar) { }
        public string[] SplitGroupPath(string groupPath) => groupPath.Split('\\');
        /// <summary>
        /// Clears ParentID on each given connection instead of moving it anywhere.
        /// </summary>
        public void UnParentSubConnections(Connection[] connections) => connections.ToList().ForEach(c => c.ParentID = null);
        /// <summary>
        /// The Description records which template was asked for, for example "from T1".
        /// </summary>
        public Connection CreateFromTemplate(string templateId, bool allowEmpty, ConnectionType defaultType) => new Connection { ConnectionType = defaultType, Description = "from " + templateId };
        /// <summary>
        /// Enum.Parse throws when the name isn't a ConnectionType member; the subtype is ignored.
        /// </summary>
        public Connection CreateConnectionByTypeName(string connectionTypeName, string subType) => new Connection { ConnectionType = Enum.Parse<ConnectionType>(connectionTypeName) };
        public Connection FindTemplateByName(string name) => null;
        public void SetHostPort(Connection connection, int port) => connection.Host += ":" + port;
        public void SetConnectionSubType(Connection connection, string entrySubType) { }
        public bool SetPropertyDirect(object source, string containerName, string propertyName, object value)
        {
            // An empty container name targets source itself; otherwise the named property of
            // source is read, and the value is set on the object it returns, so container VMRC
            // with property VMName sets source.VMRC.VMName.
            var target = containerName == "" ? source : source.GetType().GetProperty(containerName)?.GetValue(source);
            var property = target?.GetType().GetProperty(propertyName);
            property?.SetValue(target, value);
            // Returns false, with nothing set, when the container property or the target property
            // is missing or the container's value is null.
            return property != null;
        }
        public void ShowErrorMessage(string message) => Messages.Add(message);
        public void LogSilentError(string message) => Messages.Add(message);
        public void LogSilentError(Exception exception) => Messages.Add(exception.Message);
        public void LogSilentErrorWithoutErrorHandling(Exception exception) => Messages.Add(exception.Message);
        public Connection CreateConnectionInstance(ConnectionType connectionType) => new Connection { ConnectionType = connectionType };
    }

    public class SynchronizerTests : IDisposable
    {
        /// <summary>
        /// CreateTempSubdirectory adds a unique suffix to the prefix, so each test instance writes
        /// its CSV files to its own folder.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("rdm-sync-").FullName;
        readonly SyncContext context = new SyncContext();

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Makes one synchronizer pass: Sync records actions in the result, then ProcessResult
        /// applies them through the synchronizer's own Context and builds the log. The 1 passed
        /// here is the expected task count; ResultsProcessorWaitsForAllTasks shows that a count
        /// still short of the total gives an empty log and saves nothing.
        /// </summary>
        static SyncConnectionLog Run(SynchronizerBase synchronizer, Connection syncEntry)
        {
            var result = new SyncConnectionResult(1, "local", "default");
            synchronizer.Sync(result, syncEntry);
            return SynchronizerResultsProcessor.ProcessResult(synchronizer.Context, result);
        }

        /// <summary>
        /// Single throws when no entry or more than one entry has the name, so every lookup also
        /// asserts that the name is unique.
        /// </summary>
        Connection Entry(string name) => context.Entries.Single(c => c.Name == name);

        [Fact]
        public void CsvSynchronizerAddsThenDeletesWhatTheFileNoLongerHas()
        {
            var file = Path.Combine(folder, "servers.csv");
            // The header names the columns, so a row can leave cells empty; here db01 has no port,
            // group or description, and the dotted VMRC.VMName column targets a nested property.
            File.WriteAllText(file, "Name,Host,Port,ConnectionType,Group,UserName,Password,Description,VMRC.VMName\n" +
                "web01,10.0.0.1,3390,RDP,Web,alice,s3cret,front,vm-web\n" +
                "db01,10.0.0.2,,RDP,,bob,pw,,\n");
            var syncEntry = new Connection { Name = "CSV", ConnectionType = ConnectionType.Synchronizer };
            syncEntry.Sync.FileName = file;
            syncEntry.Sync.DestinationGroup = "Servers";
            // Delete makes the second run remove entries from this source that the file no longer
            // lists.
            syncEntry.Sync.EntryMismatchAction = SyncEntryMismatchAction.Delete;

            var log = Run(new CsvSynchronizer(context), syncEntry);

            var web = Entry("web01");
            Assert.Equal((ConnectionType.RDP, "Servers\\Web", "10.0.0.1:3390", "alice", "s3cret", "front"), (web.ConnectionType, web.Group, web.Host, web.HostUserName, web.HostPassword, web.Description));
            Assert.Equal(syncEntry.IDString, web.CreationSource);
            // An empty Group cell places the entry directly in the destination group.
            Assert.Equal("Servers", Entry("db01").Group);
            // Both the destination group and the row's subgroup exist as group entries, each
            // exactly once.
            Assert.Equal(new[] { "Servers", "Servers\\Web" }, context.Entries.Where(c => c.ConnectionType == ConnectionType.Group).Select(c => c.Group).Order());
            Assert.Contains("Added the entry web01", log.Message);
            Assert.Equal("vm-web", web.VMRC.VMName);

            // The rewritten file drops db01 and the Port column and adds app01, so the second run
            // should keep one entry, delete one and add one.
            File.WriteAllText(file, "Name,Host,ConnectionType,Group\nweb01,10.0.0.1,RDP,Web\napp01,10.0.0.3,RDP,\n");
            log = Run(new CsvSynchronizer(context), syncEntry);

            // Assert.Same checks that the existing web01 instance was matched and kept, not
            // replaced by a new one.
            Assert.Same(web, Entry("web01"));
            Assert.DoesNotContain(context.Entries, c => c.Name == "db01");
            Assert.Equal("Servers", Entry("app01").Group);
            // The log gives the found count first, then deletions, then additions, joined by
            // Environment.NewLine; web01 is unchanged, so it doesn't appear.
            Assert.Equal($"Found entries: 2{Environment.NewLine}Deleted the entry db01{Environment.NewLine}Added the entry app01", log.Message);
        }

        [Fact]
        public void CsvSynchronizerMakesEachFolderOfAFolderRowsPathOnce()
        {
            var file = Path.Combine(folder, "folders.csv");
            // One row is itself a Group entry at A\B\C and another entry sits in that same path;
            // the expected groups are the destination plus each prefix of the path, with C created
            // only once.
            File.WriteAllText(file, "Name,Host,ConnectionType,Group\nC,,Group,A\\B\\C\nweb01,10.0.0.1,RDP,A\\B\\C\n");
            var syncEntry = new Connection { Name = "CSV", ConnectionType = ConnectionType.Synchronizer };
            syncEntry.Sync.FileName = file;
            syncEntry.Sync.DestinationGroup = "Servers";

            Run(new CsvSynchronizer(context), syncEntry);

            Assert.Equal(new[] { "Servers", "Servers\\A", "Servers\\A\\B", "Servers\\A\\B\\C" }, context.Entries.Where(c => c.ConnectionType == ConnectionType.Group).Select(c => c.Group).Order());
        }

        /// <summary>
        /// Item type 5 carries an sshKey object; the same JSON is embedded in the vault's cipher
        /// list and also served alone from /api/ciphers/k1.
        /// </summary>
        const string sshKey = @"{""id"":""k1"",""type"":5,""name"":""deploy key"",""sshKey"":{""privateKey"":""-----BEGIN KEY-----""}}";
        /// <summary>
        /// The vault holds one folder, one organization with one collection, and three items: a
        /// login in the folder with notes, a TOTP URI and a URI; a login reachable only through the
        /// collection; and the SSH key. Each /api/sync response replaces the text PASSWORD with the
        /// current value of the test's password variable.
        /// </summary>
        const string vault = @"{""profile"":{""organizations"":[{""id"":""o1"",""name"":""Acme""}]},
            ""folders"":[{""id"":""f1"",""name"":""Servers/Linux""}], ""collections"":[{""id"":""c1"",""name"":""Ops"",""organizationId"":""o1""}],
            ""ciphers"":[{""id"":""a1"",""type"":1,""name"":""db"",""folderId"":""f1"",""notes"":""main"",
                ""login"":{""username"":""root"",""password"":""PASSWORD"",""totp"":""otpauth://totp/db?secret=jbsw y3dp&issuer=x"",""uris"":[{""uri"":""ssh://db.test""}]}},
              {""id"":""a2"",""type"":1,""name"":""router"",""collectionIds"":[""c1""],""login"":{""username"":""admin"",""password"":""pw""}}, " + sshKey + "]}";

        [Fact]
        public void BitwardenSynchronizerMakesCredentialsUnderFoldersAndCollections()
        {
            var password = "s3cret";
            // The token endpoint succeeds only when the form body contains client_secret=good and
            // answers 400 otherwise, which the last run of this test uses to make the login fail;
            // unknown paths get 404.
            using var server = new LocalServer((request, body) => request.Url.AbsolutePath switch
            {
                "/identity/connect/token" => body.Contains("client_secret=good") ? (200, @"{""access_token"":""t1""}") : (400, "{}"),
                "/api/sync" => (200, vault.Replace("PASSWORD", password)),
                "/api/ciphers/k1" => (200, sshKey),
                _ => (404, ""),
            });
            var syncEntry = new Connection { Name = "Bitwarden" };
            syncEntry.Sync.BitwardenHostMode = BitwardenHostMode.Custom;
            syncEntry.Sync.BitwardenCustomUrl = server.Url;
            (syncEntry.Sync.BitwardenClientID, syncEntry.Sync.BitwardenClientSecret) = ("user.1", "good");
            syncEntry.Sync.DestinationGroup = "Bitwarden";
            // With tag creation on, the router entry is expected to get its collection and then
            // its organization as tags.
            syncEntry.Sync.BitwardenCreateTags = true;
            var synchronizer = new BitwardenSynchronizer(context);

            var log = Run(synchronizer, syncEntry);

            var db = Entry("db");
            // The folder path Servers/Linux becomes nested groups under My Vault, the TOTP secret
            // is expected uppercased with its space removed, and the item id goes into
            // SynchronizedItemID.
            Assert.Equal((ConnectionType.Credential, "Bitwarden\\My Vault\\Servers\\Linux", "root", "s3cret", "main", "JBSWY3DP", "ssh://db.test", "a1"),
                (db.ConnectionType, db.Group, db.HostUserName, db.HostPassword, db.Description, db.OTP.Key, db.HostUrl, db.SynchronizedItemID));
            // An item that belongs only to a collection is placed under its organization's group
            // and then the collection's group.
            Assert.Equal("Bitwarden\\Acme\\Ops", Entry("router").Group);
            Assert.Equal(new[] { "router:Ops", "router:Acme" }, context.Tags);
            Assert.Contains(context.Entries, c => c.ConnectionType == ConnectionType.Group && c.Group == "Bitwarden\\My Vault\\Servers\\Linux");
            // The server's request log shows that the sync call carried the bearer token issued by
            // the token endpoint.
            Assert.Contains("GET /api/sync Bearer t1", server.Requests);
            Assert.Contains("Added the entry router", log.Message);

            // Only the folder's logins, and the changed password updates the entry.
            password = "changed";
            // The folder filter Servers keeps db, whose folder is Servers/Linux, and leaves out
            // router; with Delete, router and its collection group are then removed.
            syncEntry.Sync.BitwardenFolders = ["Servers"];
            syncEntry.Sync.EntryMismatchAction = SyncEntryMismatchAction.Delete;
            log = Run(synchronizer, syncEntry);

            Assert.Equal("changed", Entry("db").HostPassword);
            Assert.DoesNotContain(context.Entries, c => c.Name == "router" || c.Group == "Bitwarden\\Acme\\Ops");
            Assert.Equal(4, context.Entries.Count(c => c.ConnectionType == ConnectionType.Group));
            Assert.Contains("Updated the entry db", log.Message);

            // BitwardenManager is also called directly: it fetches one SSH key item by id, and an
            // id that the vault doesn't contain gives a null result.
            Assert.Equal("-----BEGIN KEY-----", synchronizer.BitwardenManager.GetSshKey("k1", "user.1", "good", "", BitwardenHostMode.Custom, server.Url).Result.PrivateKey);
            Assert.Null(synchronizer.BitwardenManager.GetAccount("a9", "user.1", "good", "", BitwardenHostMode.Custom, server.Url).Result);

            // With a wrong secret the token request gets 400, so the run logs nothing and reports
            // the failure through the context's Messages.
            syncEntry.Sync.BitwardenClientSecret = "bad";
            Assert.Equal("", Run(synchronizer, syncEntry).Message);
            Assert.Equal("Unable to retrieve the Bitwarden credentials", context.Messages.Last());
        }

        [Theory]
        [InlineData("otpauth://totp/x?issuer=y&secret=abcd==", "ABCD")]
        [InlineData("otpauth://totp/x?issuer=y", "")]
        [InlineData(" jbsw-y3dp ", "JBSWY3DP")]
        public void BitwardenSecretIsTheBase32Key(string totp, string secret)
        {
            // The cases expect the secret taken from the query with its = padding dropped, an
            // empty string when the URI has no secret, and a bare key trimmed, stripped of its
            // dash and uppercased.
            Assert.Equal(secret, BitwardenManager.ExtractSecret(totp));
        }

        [Fact]
        public void VMwareRestSynchronizerMakesRdpEntriesOfTheGuestAddresses()
        {
            // GET requests without session header s1 get 401, so every read must follow a
            // successful login; POST /api/session checks Basic auth built from the entry's user
            // and password and returns the session id as a JSON string, and unmatched requests get
            // 503.
            using var server = new LocalServer((request, body) => request.HttpMethod == "GET" && request.Headers["vmware-api-session-id"] != "s1" ? (401, "") : (request.HttpMethod + " " + request.Url.PathAndQuery) switch
            {
                "POST /api/session" => request.Headers["Authorization"] == "Basic " + Convert.ToBase64String("admin:pw"u8.ToArray()) ? (201, "\"s1\"") : (401, ""),
                "GET /api/vcenter/vm?datacenters=dc-1&" => (200, @"[{""vm"":""vm-1"",""name"":""web01""},{""vm"":""vm-2"",""name"":""test-db""},{""vm"":""vm-3"",""name"":""app01""}]"),
                "GET /api/vcenter/folder?datacenters=dc-1&type=VIRTUAL_MACHINE" => (200, @"[{""folder"":""group-v5"",""name"":""Prod""}]"),
                "GET /api/vcenter/vm?folders=group-v5" => (200, @"[{""vm"":""vm-1""},{""vm"":""vm-3""}]"),
                "GET /api/vcenter/vm/vm-1/guest/identity" => (200, @"{""ip_address"":""10.0.0.1""}"),
                "GET /api/vcenter/vm/vm-1/guest/networking/interfaces" => (200, @"[{""ip"":{""ip_addresses"":[{""ip_address"":""10.0.0.1""},{""ip_address"":""192.168.1.1""}]}}]"),
                "DELETE /api/session" => (204, ""),
                _ => (503, ""),
            });
            var syncEntry = new Connection();
            (syncEntry.Sync.Host, syncEntry.Sync.UserName, syncEntry.Sync.Password) = (server.Url, "admin", "pw");
            syncEntry.Sync.VMwareApiMode = VMWareApiMode.Rest;
            syncEntry.Sync.VMWareDatacenterId = "dc-1";
            // The pattern excludes test-db by name, and the test expects web01 to be the only RDP
            // entry.
            syncEntry.Sync.ExcludeByNameFilter = "^test-";
            syncEntry.Sync.VMWareConnectionType = VMWareSyncConnectionType.RdpDefault;
            // The expected entry takes the identity address as Host and puts the other interface
            // address in AlternateHosts.
            syncEntry.Sync.HostSource = SyncHostSource.DefaultAdapter;
            syncEntry.Sync.DestinationGroup = "VMs";
            // Enabling the Group field makes the VM's folder a subgroup, so web01 in folder Prod
            // goes to VMs\Prod.
            syncEntry.Sync.Fields = [new SyncField { Field = SyncFieldName.Group, Enabled = true }];

            Run(new VMWareSynchronizer(context), syncEntry);

            var web = context.Entries.Single(c => c.ConnectionType == ConnectionType.RDP);
            Assert.Equal(("web01", "10.0.0.1", "192.168.1.1", "VMs\\Prod", "vm-1"), (web.Name, web.Host, web.AlternateHosts, web.Group, web.SynchronizedItemID));
            // The session is closed with a DELETE as the last request of the run.
            Assert.Equal("DELETE /api/session ", server.Requests.Last());
        }

        /// <summary>
        /// Wraps a result in a SOAP envelope whose response element is named after the method and
        /// sits in the vim25 namespace.
        /// </summary>
        static string Soap(string method, string result) =>
            $@"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Body><{method}Response xmlns=""urn:vim25"">{result}</{method}Response></soapenv:Body></soapenv:Envelope>";

        /// <summary>
        /// Builds one VirtualMachine object with name and parent folder properties, in the shape
        /// RetrievePropertiesEx results take.
        /// </summary>
        static string Vm(string id, string name, string parent) =>
            $@"<objects><obj type=""VirtualMachine"">{id}</obj><propSet><name>name</name><val>{name}</val></propSet><propSet><name>parent</name><val type=""Folder"">{parent}</val></propSet></objects>";

        [Fact]
        public void VMwareSoapSynchronizerMakesVmrcEntriesMatchedOnTheVmId()
        {
            var vmName = "web07";
            var password = "pw";
            using var server = new LocalServer((request, body) =>
            {
                // Dispatches on the local name of the single element inside the SOAP Body, which
                // is the method being called.
                var method = System.Xml.Linq.XDocument.Parse(body).Descendants().First(e => e.Name.LocalName == "Body").Elements().Single().Name.LocalName;
                return method switch
                {
                    "RetrieveServiceContent" => (200, Soap(method, @"<returnval><rootFolder type=""Folder"">group-d1</rootFolder><propertyCollector type=""PropertyCollector"">propertyCollector</propertyCollector>
                        <viewManager type=""ViewManager"">ViewManager</viewManager><sessionManager type=""SessionManager"">SessionManager</sessionManager></returnval>")),
                    "Login" when body.Contains("<password>" + password + "</password>") => (200, Soap(method, "<returnval><key>k</key></returnval>")),
                    "Login" => (500, @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Body><soapenv:Fault><faultstring>Cannot complete login</faultstring></soapenv:Fault></soapenv:Body></soapenv:Envelope>"),
                    "CreateContainerView" => (200, Soap(method, @"<returnval type=""ContainerView"">session[1]v</returnval>")),
                    "RetrievePropertiesEx" => (200, Soap(method, "<returnval>" + Vm("vm-7", vmName, "group-v9") +
                        @"<objects><obj type=""Folder"">group-v9</obj><propSet><name>name</name><val>Linux</val></propSet><propSet><name>parent</name><val type=""Folder"">group-v4</val></propSet></objects>
                        <objects><obj type=""Folder"">group-v4</obj><propSet><name>name</name><val>vm</val></propSet><propSet><name>parent</name><val type=""Datacenter"">datacenter-2</val></propSet></objects><token>t</token></returnval>")),
                    "ContinueRetrievePropertiesEx" => (200, Soap(method, "<returnval>" + Vm("vm-8", "db08", "group-v4") + "</returnval>")),
                    _ => (200, Soap(method, "")),
                };
            });
            // The synchronizer entry is saved in the context, and its HostUserName is expected to
            // be copied into the VMRC user name of each created entry.
            var syncEntry = new Connection { HostUserName = "vmrc-user" };
            context.Entries.Add(syncEntry);
            (syncEntry.Sync.Host, syncEntry.Sync.UserName, syncEntry.Sync.Password) = (server.Url, "admin", "pw");
            syncEntry.Sync.DestinationGroup = "VMs";
            syncEntry.Sync.Fields = [new SyncField { Field = SyncFieldName.Group, Enabled = true }];

            Run(new VMWareSynchronizer(context), syncEntry);
            // Renaming the VM between runs checks matching on the VM id: the second run renames
            // the same entry, while VMRC.VMName keeps the first name.
            vmName = "web07-renamed";
            var log = Run(new VMWareSynchronizer(context), syncEntry);

            var web = context.Entries.Single(c => c.VMRC.VMid == "vm-7");
            Assert.Equal((ConnectionType.VMRC, "web07-renamed", "VMs\\Linux", server.Url, "web07", "vmrc-user", VMWareConsoleType.Fusion),
                (web.ConnectionType, web.Name, web.Group, web.VMRC.Host, web.VMRC.VMName, web.VMRC.UserName, web.VMRC.VMWareConsole));
            Assert.Equal("VMs", context.Entries.Single(c => c.VMRC.VMid == "vm-8").Group);
            // Only the renamed entry is reported as updated; vm-8 is unchanged.
            Assert.Equal("Found entries: 2" + Environment.NewLine + "Updated the entry web07-renamed", log.Message);

            password = "changed";
            Assert.Equal("", Run(new VMWareSynchronizer(context), syncEntry).Message);
            // The fault string is logged twice with a vCenter prefix, followed by one summary
            // message, and the run's log is empty.
            Assert.Equal(["vCenter: Cannot complete login", "vCenter: Cannot complete login", "Unable to connect to the VMware server, please check the application logs"], context.Messages);
        }

        [Fact]
        public void CsvSynchronizerReportsAMissingFile()
        {
            // A missing file with every other setting left at its default.
            var syncEntry = new Connection();
            syncEntry.Sync.FileName = Path.Combine(folder, "missing.csv");

            var log = Run(new CsvSynchronizer(context), syncEntry);

            Assert.Equal("", log.Message);
            // A missing file gives an empty log and exactly two messages.
            Assert.Equal(2, context.Messages.Count);
        }

        // The entries that a synchronizer made before and no longer finds are moved or expired as the entry says.
        [Theory]
        [InlineData(SyncEntryMismatchAction.Move)]
        [InlineData(SyncEntryMismatchAction.Expire)]
        public void ResultsProcessorMovesOrExpiresMismatchedEntries(SyncEntryMismatchAction mismatchAction)
        {
            var syncEntry = new Connection();
            syncEntry.Sync.EntryMismatchAction = mismatchAction;
            syncEntry.Sync.EntryMismatchDestinationGroup = "Old";
            // Group A;B holds two paths separated by a semicolon; Move prefixes each one with the
            // mismatch destination group, giving Old\A;Old\B.
            var gone = new Connection { Name = "gone", Group = "A;B", CreationSource = syncEntry.IDString };
            context.Entries.Add(gone);
            var synchronizer = new CsvSynchronizer(context);
            // The completed count equals the total of 1, so ProcessResult applies the action
            // instead of waiting.
            var result = new SyncConnectionResult(1, "local", "default") { CompletedTaskCount = 1 };
            // CompareConnections sees only kept, so gone, whose CreationSource is this entry,
            // counts as a mismatch, and kept counts as new.
            result.AddAction(synchronizer.CompareConnections(syncEntry, [new Connection { Name = "kept" }]));

            var log = SynchronizerResultsProcessor.ProcessResult(context, result);

            // Both actions clear CreationSource, so GetConnectionsFromCreationSource no longer
            // returns the entry for this synchronizer.
            Assert.Equal("", gone.CreationSource);
            if (mismatchAction == SyncEntryMismatchAction.Move)
            {
                Assert.Equal("Old\\A;Old\\B", gone.Group);
                Assert.Contains("Moved the entry gone to Old", log.Message);
            }
            else
            {
                // Expire sets this exact status value together with a fixed status message.
                Assert.Equal(("{7B926104-9C7E-4c91-BDAC-DFCCC36B8D70}", "This entry is expired"), (gone.Status, gone.StatusMessage));
                Assert.Contains("Expired the entry gone", log.Message);
            }
            Assert.Contains("Added the entry kept", log.Message);
        }

        [Fact]
        public void ResultsProcessorWaitsForAllTasks()
        {
            // Two tasks are expected but only one has completed, so processing has to wait: the
            // log is empty and nothing is saved.
            var result = new SyncConnectionResult(2, "local", "default") { CompletedTaskCount = 1 };
            result.AddAction(new SyncConnectionAction(new Connection()) { NewConnections = [new Connection()] });

            Assert.Equal("", SynchronizerResultsProcessor.ProcessResult(context, result).Message);
            Assert.Empty(context.Entries);
        }
    }
}
