/*
 * Runs the synchronizers the way the app does, against a local XML data source, with local
 * servers: LocalServer answers the EC2 calls and Slapd runs OpenLDAP with a small domain. A test
 * starts a synchronization, then polls the saved file and the messages written to standard error,
 * which the fixture redirects into a string, until the expected entries or log lines appear. Other
 * tests check how a result is applied, that a synchronizer already marked running is left alone,
 * the automatic schedule driven by ticks, and how LDAP filters are built, written and parsed.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Core.Objects;
using Daldevel.NetworkManagement.LDAP;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // A directory server on this machine (OpenLDAP's slapd, with the few Active Directory names the app reads) holding
    // a domain with two organizational units, a computer in each, and a group.
    sealed class Slapd : IDisposable
    {
        /// <summary>
        /// The admin DN is the database's root DN, so it binds with the config's password without
        /// an entry of its own.
        /// </summary>
        public const string Admin = "cn=admin,dc=example,dc=test";
        readonly Process process;
        /// <summary>
        /// Config, LDIF and database files all live in this temporary folder, which Dispose
        /// deletes.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("rdm-slapd-").FullName;

        /// <summary>
        /// Port zero makes the system choose a free port, which the probe releases for the caller.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public Slapd()
        {
            Port = FreePort();
            var config = Path.Combine(folder, "slapd.conf");
            // On top of the core schema the config declares the Active Directory attribute and
            // class names the app reads, and keeps the database in the temporary folder.
            File.WriteAllText(config, $"""
                include /etc/ldap/schema/core.schema
                attributetype ( 1.2.840.113556.1.4.619 NAME 'dNSHostName' EQUALITY caseIgnoreMatch SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 )
                attributetype ( 1.2.840.113556.1.4.363 NAME 'operatingSystem' EQUALITY caseIgnoreMatch SUBSTR caseIgnoreSubstringsMatch SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 )
                objectclass ( 1.2.840.113556.1.5.30 NAME 'computer' SUP top STRUCTURAL MUST cn MAY ( dNSHostName $ operatingSystem $ description ) )
                modulepath /usr/lib/ldap
                moduleload back_mdb
                database mdb
                suffix "dc=example,dc=test"
                rootdn "{Admin}"
                rootpw secret
                directory {folder}
                """);
            var ldif = Path.Combine(folder, "domain.ldif");
            // Servers holds PC07 directly and Web, which holds WEB01; PC07 has no DNS host name.
            // Carriage returns are removed so the LDIF keeps plain line endings.
            File.WriteAllText(ldif, """
                dn: dc=example,dc=test
                objectClass: dcObject
                objectClass: organization
                o: Example
                dc: example

                dn: ou=Servers,dc=example,dc=test
                objectClass: organizationalUnit
                ou: Servers

                dn: ou=Web,ou=Servers,dc=example,dc=test
                objectClass: organizationalUnit
                ou: Web

                dn: cn=WEB01,ou=Web,ou=Servers,dc=example,dc=test
                objectClass: computer
                cn: WEB01
                dNSHostName: web01.example.test
                operatingSystem: Windows Server 2022
                description: front

                dn: cn=PC07,ou=Servers,dc=example,dc=test
                objectClass: computer
                cn: PC07
                operatingSystem: Windows 11

                dn: cn=Admins,dc=example,dc=test
                objectClass: groupOfNames
                cn: Admins
                member: cn=admin,dc=example,dc=test
                """.Replace("\r", ""));
            // slapadd loads the LDIF into the database and must finish before the server opens it.
            Process.Start("slapadd", $"-f {config} -l {ldif}")!.WaitForExit();
            // The server listens on loopback alone, at the chosen port, and stays the started
            // process so Dispose can kill it.
            process = Process.Start(new ProcessStartInfo("slapd", $"-f {config} -h ldap://127.0.0.1:{Port}/ -d none") { RedirectStandardError = true })!;
            // Standard error is read and discarded so the server cannot stall on a full pipe.
            process.ErrorDataReceived += (_, _) => { };
            process.BeginErrorReadLine();
            // The constructor returns once a TCP connection succeeds, or after ten seconds.
            SpinWait.SpinUntil(() => { try { using var client = new TcpClient("127.0.0.1", Port); return true; } catch (SocketException) { return false; } }, 10000);
        }

        public int Port { get; }

        /// <summary>
        /// The entry points at the local server, with its port as the custom LDAPS port, and binds
        /// as the admin.
        /// </summary>
        public Connection Synchronizer()
        {
            var entry = new Connection { Name = "Domain", ConnectionType = ConnectionType.Synchronizer };
            entry.Sync.SyncType = SyncConnectionType.ActiveDirectory;
            (entry.Sync.Host, entry.Sync.ActiveDirectoryLDAPSCustomPort, entry.Sync.Domain) = ("127.0.0.1", Port, "EXAMPLE");
            (entry.Sync.UserName, entry.Sync.Password) = (Admin, "secret");
            return entry;
        }

        public void Dispose()
        {
            // Waiting for the exit before deleting makes sure the server no longer holds the
            // database files.
            process.Kill();
            process.WaitForExit();
            Directory.Delete(folder, true);
        }
    }

    // The synchronizers as the app runs them (006 SyncTypeManager), on a local data source.
    [Collection("App state")]
    public class SyncTypeManagerTests : DataFolderTests, IDisposable
    {
        /// <summary>
        /// The original writer is kept so Dispose can put it back after the messages were captured.
        /// </summary>
        readonly TextWriter error = Console.Error;
        readonly StringWriter messages = new StringWriter();
        readonly RemoteDesktopManager.ConnectionEngine engine;
        readonly XmlConnectionDataSource source;

        public SyncTypeManagerTests()
        {
            // Synchronization state is global, so each test first waits up to 30 seconds for a run
            // another test left going.
            SpinWait.SpinUntil(() => !SyncTypeManager.Running, 30000);   // a synchronization that another test started
            Daldevel.RemoteDesktopManager.Kernel.UIService.PromptAnswer = null;
            source = new XmlConnectionDataSource { Name = "Local", FileName = Path.Combine(folder, "Connections.xml"), IsLogged = true };
            engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = source };
            EngineCurrencyManager.CurrentEngine = engine;
            OptionManager.Options.SynchronizerEnableExecution = true;
            // The synchronizers report on standard error, so redirecting it lets tests wait on and
            // check the log text.
            Console.SetError(messages);
        }

        void IDisposable.Dispose()
        {
            Console.SetError(error);
            Dispose();
        }

        /// <summary>
        /// LoadConnections can give null, and an empty array stands in then.
        /// </summary>
        Connection[] Saved() => source.LoadConnections() ?? [];

        // (the data source's file may be in the middle of a write)
        void WaitFor(Func<bool> condition) => Assert.True(SpinWait.SpinUntil(() => { try { return condition(); } catch (Exception) { return false; } }, 30000), messages.ToString());

        /// <summary>
        /// Two running instances: i-1 is a windows instance with a Name tag, i-2 has neither
        /// platform nor name but has a DNS name.
        /// </summary>
        const string Instances = """
            <DescribeInstancesResponse xmlns="http://ec2.amazonaws.com/doc/2016-11-15/"><requestId>r1</requestId><reservationSet><item><reservationId>r-1</reservationId><instancesSet>
            <item><instanceId>i-1</instanceId><instanceState><code>16</code><name>running</name></instanceState><privateIpAddress>10.0.0.5</privateIpAddress><platform>windows</platform>
              <placement><availabilityZone>us-east-1a</availabilityZone></placement><tagSet><item><key>Name</key><value>web01</value></item></tagSet></item>
            <item><instanceId>i-2</instanceId><instanceState><code>16</code><name>running</name></instanceState><privateIpAddress>10.0.0.6</privateIpAddress><dnsName>db.compute.test</dnsName>
              <placement><availabilityZone>us-east-1b</availabilityZone></placement></item>
            </instancesSet></item></reservationSet></DescribeInstancesResponse>
            """;

        [Fact]
        public void SynchronizingAnEC2EntryAddsItsInstancesToTheDataSource()
        {
            var reservations = Instances;
            // The server answers only when the signature names the access key AKID and the body
            // asks for DescribeInstances; anything else gets 403.
            using var server = new LocalServer((request, body) => request.Headers["Authorization"]?.Contains("Credential=AKID/") == true && body.Contains("Action=DescribeInstances") ? (200, reservations) : (403, ""));
            // The environment variable points the EC2 client at the local server.
            Environment.SetEnvironmentVariable("RDM_AWS_EC2_URL", server.Url);
            var ec2 = new Connection { Name = "AWS", ConnectionType = ConnectionType.Synchronizer };
            ec2.Sync.SyncType = SyncConnectionType.EC2;
            (ec2.Sync.UserName, ec2.Sync.Password, ec2.Sync.AmazonRegion, ec2.Sync.DestinationGroup) = ("AKID", "secret", "us-east-1", "AWS");
            // With the group field enabled, each instance is put under the destination group and
            // its availability zone.
            ec2.Sync.Fields = [new SyncField { Field = SyncFieldName.Group, Enabled = true }];
            engine.SaveConnection(ec2, null, true, true, false);

            SyncTypeManager.Synchronize(engine, ec2);

            // The line with the synchronizer prefix marks that the run has reported.
            WaitFor(() => messages.ToString().Contains("Synchronizer: "));
            var web = Saved().Single(c => c.Name == "web01");
            Assert.Equal((ConnectionType.RDPConfigured, "10.0.0.5", "AWS\\us-east-1a", "i-1", ec2.IDString), (web.ConnectionType, web.Host, web.Group, web.SynchronizedItemID, web.CreationSource));
            var db = Saved().Single(c => c.SynchronizedItemID == "i-2");
            // The instance without platform or Name tag becomes an SSH shell entry named by its
            // ID, with its DNS name as host.
            Assert.Equal((ConnectionType.SSHShell, "i-2", "db.compute.test"), (db.ConnectionType, db.Name, db.Host));
            Assert.Contains("Added the entry web01", messages.ToString());
            Assert.NotNull(SyncTypeManager.GetLastSynchronizationDate(ec2.ID));

            // no instance in the region: the user is told so
            reservations = "<DescribeInstancesResponse><reservationSet/></DescribeInstancesResponse>";
            // The handler reads reservations on each request, so the empty answer applies to this
            // run.
            SyncTypeManager.Synchronize(engine, ec2);
            WaitFor(() => messages.ToString().Contains("No new computer found"));

            // a refused key: the error is shown and the entries stay
            ec2.Sync.UserName = "OTHER";
            // Another user name puts another access key in the signature, so the server answers
            // 403.
            SyncTypeManager.Synchronize(engine, ec2);
            WaitFor(() => messages.ToString().Contains("Amazon EC2: "));
            // The refused run deletes nothing: all six saved entries remain.
            Assert.Equal(6, Saved().Length);
        }

        [Fact]
        public void AnEC2EntrysInstancesAreMadeFromItsTemplate()
        {
            using var server = new LocalServer((request, body) => (200, Instances));
            Environment.SetEnvironmentVariable("RDM_AWS_EC2_URL", server.Url);
            var template = new Connection { Name = "machine", TemplateName = "EC2 machine", ConnectionType = ConnectionType.RDPConfigured, Description = "from the template", LocalTemplate = true };
            // The synchronizer points to this local template by its ID string.
            TemplateManager.SaveTemplate(engine, template);
            var ec2 = new Connection { Name = "AWS", ConnectionType = ConnectionType.Synchronizer };
            (ec2.Sync.SyncType, ec2.Sync.UserName, ec2.Sync.Password, ec2.Sync.AmazonRegion, ec2.Sync.TemplateID) = (SyncConnectionType.EC2, "AKID", "secret", "us-east-1", template.IDString);
            engine.SaveConnection(ec2, null, true, true, false);

            SyncTypeManager.Synchronize(engine, ec2);

            WaitFor(() => Saved().Any(c => c.Name == "web01"));
            // web01 takes the template's description and records the template as its source.
            Assert.Equal(("from the template", template.IDString), Saved().Where(c => c.Name == "web01").Select(c => (c.Description, c.TemplateSourceID)).Single());
        }

        [Fact]
        public void AnAutomaticSynchronizerRunsOnTheApplicationsTicksAlone()
        {
            using var server = new LocalServer((request, body) => (200, Instances));
            Environment.SetEnvironmentVariable("RDM_AWS_EC2_URL", server.Url);
            var ec2 = new Connection { Name = "AWS", ConnectionType = ConnectionType.Synchronizer };
            (ec2.Sync.SyncType, ec2.Sync.UserName, ec2.Sync.Password, ec2.Sync.AmazonRegion, ec2.Sync.AutomaticSync) = (SyncConnectionType.EC2, "AKID", "secret", "us-east-1", true);
            engine.SaveConnection(ec2, null, true, true, false);
            // Reset clears the schedule so the tick count starts from zero.
            SyncTypeManager.Reset();
            // LogicTick is private and static, so reflection is the way to drive the application's
            // tick without a running loop.
            var tick = typeof(Application).GetMethod("LogicTick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            Application.Tick += ApplicationManager.OnApplicationTick;     // as the app's start joins it
            try
            {
                // Thirty ticks leave an automatic synchronizer idle and the thirty-first starts
                // it, as the later test shows with SyncTypeManager.Tick.
                for (var i = 0; i < 31; i++)
                    tick.Invoke(null, [null]);
            }
            finally
            {
                Application.Tick -= ApplicationManager.OnApplicationTick;
            }

            WaitFor(() => Saved().Any(c => c.Name == "web01"));
            // Waiting for the run to end keeps it from touching the next test's data source.
            WaitFor(() => !SyncTypeManager.Running);
        }

        [Fact]
        public void AResultWithAnAddedAndADeletedEntryIsAppliedToTheDataSource()
        {
            var syncEntry = new Connection { Name = "CSV", ConnectionType = ConnectionType.Synchronizer };
            // The old entry was made by this synchronizer, as its creation source shows, and has a
            // child entry.
            var old = new Connection { Name = "old", CreationSource = syncEntry.IDString };
            var sub = new Connection { Name = "old tool", ParentID = old.IDString };
            engine.SaveConnection(old, null, true, true, false);
            engine.SaveConnection(sub, null, true, true, false);
            // The result names this data source and has its one task completed, so it is applied.
            var result = new SyncConnectionResult(1, source.IDString, source.RepositoryID) { CompletedTaskCount = 1 };
            result.AddAction(new SyncConnectionAction(syncEntry) { NewConnections = [new Connection { Name = "new" }], DeletedConnections = [old] });

            var log = SyncTypeManager.ProcessResult(engine, result);

            // Only the new entry is saved: deleting old took its child with it.
            Assert.Equal("new", Saved().Single().Name);
            // The log lists the deletion before the addition, one line each.
            Assert.Equal($"Deleted the entry old{Environment.NewLine}Added the entry new", log.Message);

            // a result of another data source, or one whose tasks are not all done, is left alone
            Assert.Null(SyncTypeManager.ProcessResult(engine, new SyncConnectionResult(1, Guid.NewGuid().ToString(), "") { CompletedTaskCount = 1 }));
            // Two tasks with one completed is not done, so nothing is applied and null comes back.
            Assert.Null(SyncTypeManager.ProcessResult(engine, new SyncConnectionResult(2, source.IDString, "") { CompletedTaskCount = 1 }));
        }

        [Fact]
        public void ASynchronizerThatAnotherRunHoldsIsLeftToThatRun()
        {
            var csv = new Connection { Name = "CSV", ConnectionType = ConnectionType.Synchronizer };
            csv.Sync.FileName = Path.Combine(folder, "none.csv");
            engine.SaveConnection(csv, null, true, true, false);
            // An ID in this set counts as held by another run, so SynchronizeAll leaves that
            // synchronizer alone.
            SyncTypeManager.RunningSynchronizerIDs.Add(csv.ID);
            try
            {
                SyncTypeManager.SynchronizeAll(engine);
                // Two seconds pass with the ID still there, so no run took the synchronizer up and
                // released it.
                Assert.False(SpinWait.SpinUntil(() => !SyncTypeManager.RunningSynchronizerIDs.Contains(csv.ID), 2000));
            }
            finally
            {
                SyncTypeManager.RunningSynchronizerIDs.Remove(csv.ID);
            }
        }

        [Fact]
        public void TheAutomaticSynchronizersRunOnceTheAppHasTickedLongEnough()
        {
            using var slapd = new Slapd();
            var domain = slapd.Synchronizer();
            domain.Sync.AutomaticSync = true;
            domain.Sync.Fields = [new SyncField { Field = SyncFieldName.Group, Enabled = true }];
            var manual = slapd.Synchronizer();
            engine.SaveConnection(domain, null, true, true, false);
            engine.SaveConnection(manual, null, true, true, false);
            // Synchronizers lists both, in the order they were saved.
            Assert.Equal([domain.ID, manual.ID], SyncTypeManager.Synchronizers(engine).Select(s => s.Connection.ID));
            SyncTypeManager.Reset();

            // Thirty ticks do not start the automatic synchronizer: the two synchronizer entries
            // are still all that is saved.
            for (var i = 0; i < 30; i++)
                SyncTypeManager.Tick(engine);
            Assert.Equal(2, Saved().Length);
            // The thirty-first tick starts it; the manual synchronizer never runs.
            SyncTypeManager.Tick(engine);

            WaitFor(() => Saved().Any(c => c.Name == "PC07"));
            WaitFor(() => !SyncTypeManager.Running);
            var web = Saved().Single(c => c.Name == "WEB01");
            // WEB01's host is its DNS host name, its group follows its units from the top down,
            // its synchronized item is its DN, and its description is copied.
            Assert.Equal(("web01.example.test", "Servers\\Web", "cn=WEB01,ou=Web,ou=Servers,dc=example,dc=test", "front"), (web.Host, web.Group, web.SynchronizedItemID, web.Description));
            // PC07 has no DNS host name, so its name serves as host.
            Assert.Equal(("PC07", "Servers"), Saved().Where(c => c.Name == "PC07").Select(c => (c.Host, c.Group)).Single());
            // Each unit becomes a group entry: Servers and Servers\Web.
            Assert.Equal(["Servers", "Servers\\Web"], Saved().Where(c => c.ConnectionType == ConnectionType.Group).Select(c => c.Group).Order());
        }

        [Fact]
        public void ActiveDirectoryListsTheDomainsComputersAndContainers()
        {
            using var slapd = new Slapd();
            var service = new ActiveDirectoryService();
            var entry = slapd.Synchronizer();
            entry.Sync.Domain = null;   // left empty: the user name names the domain itself
            Assert.True(service.Connect(entry));

            // The server filter tests the operating system, so only WEB01 matches.
            var (computers, success) = service.GetDomainComputers("LDAP://127.0.0.1", new ActiveDirectoryFilter { ComputerType = ActiveDirectoryComputerType.Server });
            Assert.True(success);
            Assert.Equal("WEB01", Assert.Single(computers).Name);
            // The free filter cn=*0* matches both computers.
            Assert.Equal(2, service.GetDomainComputers("LDAP://127.0.0.1", new ActiveDirectoryFilter { OtherFilter = "cn=*0*" }).computers.Length);
            // a path starts the search in its unit, and the base scope reads that unit alone, which is no computer
            Assert.Equal("WEB01", Assert.Single(service.GetDomainComputers("LDAP://127.0.0.1/ou=Web,ou=Servers,dc=example,dc=test").computers).Name);
            Assert.Empty(service.GetDomainComputers("LDAP://127.0.0.1/ou=Servers,dc=example,dc=test", null, IActiveDirectoryService.SearchScope.BASE).computers);
            // The groups are the two organizational units; the groupOfNames entry is not among
            // them.
            Assert.Equal(["Servers", "Web"], service.GetDomainGroups("127.0.0.1").groups.Select(g => g.Name).Order());
            // An empty host gives failure and no computers rather than an exception.
            Assert.Equal((false, 0), (service.GetDomainGroups("").success, service.GetDomainComputers("", null).computers.Length));
        }

        [Fact]
        public void AnUnreachableDirectoryIsReported()
        {
            // A fresh free port has no server behind it.
            var entry = new Connection();
            (entry.Sync.Host, entry.Sync.ActiveDirectoryLDAPSCustomPort, entry.Sync.UserName, entry.Sync.Password, entry.Sync.Domain) = ("127.0.0.1", Slapd.FreePort(), "EXAMPLE\\admin", "pw", "EXAMPLE");

            Assert.False(ActiveDirectoryManager.Connect(entry));
            // The failure is written to standard error with its LDAP error code.
            Assert.Contains("Error: LDAP error 81", messages.ToString());
        }

        [Theory]
        [InlineData(ActiveDirectoryComputerType.Server, "(&(objectClass=Computer)(operatingSystem=*server*)(cn=web*))")]
        [InlineData(ActiveDirectoryComputerType.All, "(&(objectClass=Computer)(cn=web*))")]
        public void AnActiveDirectoryFilterIsBuiltAndParsedBack(ActiveDirectoryComputerType computerType, string expected)
        {
            // The user's filter is trimmed and wrapped in parentheses, then joined under an and
            // with the object class and, for servers, the operating system test.
            var filter = ActiveDirectoryManager.CreateComputersFilter(new ActiveDirectoryFilter { ComputerType = computerType, OtherFilter = " cn=web* " });

            Assert.Equal(expected, filter);
            // Parse is given the span inside the outer parentheses.
            var parsed = ActiveDirectoryManager.Parse(filter, 1, filter.Length - 1, 0);
            Assert.Equal(LDAPFilterType.And, parsed.FilterType);
            // cn=web* parses to a substring filter with initial part web and no final part.
            Assert.Equal(("cn", "web", null), (parsed.FilterComponents.Last().AttributeName, parsed.FilterComponents.Last().SubInitial, parsed.FilterComponents.Last().SubFinal));
            Assert.Equal(expected, parsed.ToString());
        }

        [Theory]
        [InlineData("(|(objectClass=organizationalUnit)(!(cn=x)))", "(|(objectClass=organizationalUnit)(!(cn=x)))")]
        [InlineData("(&(pwdLastSet<=5)(badPwdCount>=2)(cn~=bob)(mail=*))", "(&(pwdLastSet<=5)(badPwdCount>=2)(cn~=bob)(mail=*))")]
        [InlineData("(userAccountControl:1.2.840.113556.1.4.803:=2)", "(userAccountControl:1.2.840.113556.1.4.803:=2)")]
        [InlineData("(&(cn)(cn=a))", "(&(cn=)(cn=a))")]
        public void LdapFiltersOfEachKindAreParsed(string text, string written)
        {
            // Every kind round-trips unchanged, except that a bare attribute such as (cn) is
            // written as (cn=).
            Assert.Equal(written, ActiveDirectoryManager.Parse(text, 1, text.Length - 1, 0).ToString());
        }

        [Fact]
        public void TheOtherFilterModeTakesTheUsersFilterAsItIs()
        {
            // In the Other mode the groups, users and printers filters are all the user's text as
            // given.
            var other = new ActiveDirectoryFilter { FilterMode = ActiveDirectoryFilterMode.Other, OtherFilter = "(cn=a)" };
            Assert.Equal(["(cn=a)", "(cn=a)", "(cn=a)"], new[] { ActiveDirectoryManager.CreateGroupsFilter(other, true), ActiveDirectoryManager.CreateUsersFilter(other), ActiveDirectoryManager.CreatePrintersFilter(other) });
            Assert.Equal("(|(objectClass=organizationalUnit)(objectClass=group)(objectClass=Container))", ActiveDirectoryManager.CreateGroupsFilter(null, true));
            Assert.Equal("(&(objectClass=user)(objectCategory=person))", ActiveDirectoryManager.CreateUsersFilter(null));
            // With the secure flag and a port of 0, the path gets port 636 between the host and
            // the container.
            Assert.Equal("LDAP://dc1:636/OU=IT", ActiveDirectoryManager.DomainMachineToLdapDomain("dc1", true, 0, "OU=IT"));
        }
    }
}
