using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.Services.Managers;

namespace Daldevel.Tests
{
    // Templates, my personal credentials, quick connect and play lists.
    [Collection("App state")]
    public class TemplateTests : DataFolderTests
    {
        private RemoteDesktopManager.Engine.ConnectionEngine Engine()
        {
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = new XmlConnectionDataSource { FileName = Path.Combine(folder, "Connections.xml") } };
            EngineCurrencyManager.CurrentEngine = engine;
            (UIService.PromptAnswer, UIService.SelectedTemplateID) = (null, null);
            OptionManager.Options.Templates.Clear();
            return engine;
        }

        private static Connection SaveLocalTemplate(RemoteDesktopManager.ConnectionEngine engine, string name, string host)
        {
            var template = new Connection { Name = host, TemplateName = name, Host = host, ConnectionType = ConnectionType.RDP, LocalTemplate = true };
            TemplateManager.SaveTemplate(engine, template);
            return template;
        }

        [Fact]
        public void AnEntryIsSavedAsATemplateAndCreatedFromIt()
        {
            var engine = Engine();
            var template = SaveLocalTemplate(engine, "Web server", "web01");
            OptionManager.LoadOptions();

            var entry = TemplateManager.CreateFromTemplate(engine, template.IDString);

            Assert.Equal(("web01", template.IDString, false), (entry.Host, entry.TemplateSourceID, entry.IsTemplate));
            Assert.NotEqual(template.ID, entry.ID);
            Assert.Equal(template.ID, TemplateManager.FindTemplateByName(engine, "WEB SERVER").ID);
            Assert.Null(TemplateManager.CreateFromTemplate(engine, Guid.NewGuid().ToString()));
            Assert.Equal(ConnectionType.RDPConfigured, new TemplateService().CreateFromTemplate(engine, null, false).ConnectionType);
        }

        [Fact]
        public void ATemplateIsSelectedOrTheSelectionCancelled()
        {
            var engine = Engine();
            Assert.Equal(ConnectionType.General, TemplateManager.SelectTemplate(engine, allowLocalTemplates: true).ConnectionType);
            SaveLocalTemplate(engine, "Web", "web01");
            UIService.SelectedTemplateID = SaveLocalTemplate(engine, "Db", "db01").IDString;

            var picked = TemplateManager.SelectTemplate(engine, allowLocalTemplates: true);

            Assert.Equal(("db01", UIService.SelectedTemplateID), (picked.Host, picked.TemplateSourceID));
            Assert.NotEqual(UIService.SelectedTemplateID, picked.IDString);
            UIService.PromptAnswer = DialogResult.Cancel;
            Assert.Null(TemplateManager.SelectTemplate(engine, allowLocalTemplates: true));
        }

        [Fact]
        public void DefaultTypeTemplatesAreSavedAndReset()
        {
            var engine = Engine();
            var typeId = ConnectionTypeManager.GetTypeID(ConnectionType.RDP, null);
            TemplateManager.ResetDefaultTypeTemplate(typeId);

            var entry = TemplateManager.CreateDefaultTypeTemplate(engine, ConnectionType.RDP, null, false, "Servers");
            Assert.Equal((ConnectionType.RDP, "Servers"), (entry.ConnectionType, entry.Group));
            Assert.Null(TemplateManager.CreateDefaultTypeTemplate(engine, typeId, null, true, "Servers"));

            Assert.True(TemplateManager.EditDefaultTypeTemplate(engine, typeId, null));
            Assert.True(TemplateManager.HasDefaultTypeTemplate(typeId, null));
            Assert.Equal(ConnectionType.RDP, TemplateManager.CreateDefaultTypeTemplate(engine, typeId, null, true, "A").ConnectionType);
            TemplateManager.ResetDefaultTypeTemplate(typeId);
            Assert.False(TemplateManager.HasDefaultTypeTemplate(typeId, null));

            Assert.True(TemplateManager.EditDefaultTypeTemplate(engine, typeId, "Gw"));    // a sub type's template: its own file
            Assert.True(TemplateManager.HasDefaultTypeTemplate(typeId, "Gw"));
            Assert.False(TemplateManager.HasDefaultTypeTemplate(typeId, null));
            TemplateManager.ResetDefaultTypeTemplate(typeId + "_Gw");
        }

        [Fact]
        public void MyPersonalCredentialsAndPrivateKeyAreEditedAndMyPrivilegedAccountCreated()
        {
            var engine = Engine();
            TemplateManager.ClearMyPersonalCredentials(engine);

            Assert.True(TemplateManager.EditMyPersonalCredentials(engine));
            Assert.Contains("My personal credentials", File.ReadAllText(Path.Combine(FileManager.LocalApplicationDirectory, "Credentials.rdt")));
            Assert.True(TemplateManager.EditMyPersonalPrivateKey(engine));
            Assert.Contains("PrivateKey", File.ReadAllText(Path.Combine(FileManager.LocalApplicationDirectory, "PrivateKey.rdt")));
            Assert.Null(TemplateManager.CreateMyPrivilegedAccount(engine, allowNull: true));
            var account = new TemplateService().CreateMyPrivilegedAccount(engine);
            Assert.Equal((ConnectionType.CredentialExternalResolver, BusinessResources.CredentialSourceMode_MyPrivilegedAccount), (account.ConnectionType, account.Name));

            PolicyManager.Policy.DisableMyPersonalCredentials = true;
            Assert.False(TemplateManager.EditMyPersonalCredentials(engine));
            PolicyManager.Policy.DisableMyPersonalCredentials = false;
        }
    

        [Fact]
        public void ATemplateTakesTheEntrysHostAndOnlyItsRolesSeeIt()
        {
            var engine = Engine();
            var template = new Connection { Host = "$HOST$", HostPort = 8080, ConnectionType = ConnectionType.RDP };
            template.Template.PortSource = TemplatePortSource.Template;
            TemplateManager.ApplySpecificSettingsToTemplate(engine, template, new Connection { Name = "web01", Host = "web01.corp.test", HostUserName = "alice" });
            Assert.Equal(("web01", "web01.corp.test:8080", "alice"), (template.Name, template.HostFull, template.HostUserName));

            var opsOnly = new Connection { TemplateName = "Ops", SharedTemplate = true };
            opsOnly.Template.Permissions = [new ConnectionPermission { Override = SecurityRoleOverride.ForceOn, Roles = "ops" }];
            engine.SaveTemplate(opsOnly);
            engine.Context.Role.IsAdministrator = false;
            Assert.Empty(TemplateManager.GetTemplatesWithPermission(engine, SecurityRoleRight.Add, true));
            engine.Context.User.UserID = "ops";
            Assert.Single(new TemplateService().GetTemplatesWithPermission(engine, SecurityRoleRight.Add));
        }

        private static Connection[] Opened(params Connection[] entries) => ConnectionManager.OpenedConnections.Select(r => r.Connection).Where(c => entries.Any(e => e.ID == c.ID)).ToArray();

        [Fact]
        public void QuickConnectOpensAHostAndRemembersIt()
        {
            var engine = Engine();

            Assert.True(QuickConnectManager.QuickConnect(engine, new QuickConnectParameter { HostName = "web01:3390", QuickConnectType = "RDP", UserName = "alice" }));

            var entry = ConnectionManager.OpenedConnections.Last().Connection;
            Assert.Equal(("web01", 3390, "alice", true), (entry.Host, entry.HostPort, entry.HostUserName, entry.TempConnectionData.IsQuickConnect));
            Assert.Equal(("web01:3390", "RDP"), (OptionManager.Options.QuickConnect[0], OptionManager.OptionExtension.QuickConnectDetails[0].QuickConnectType));

            // "save to vault" was chosen once with "remember my choice": each later quick connect is saved on closing, other entries not
            (OptionManager.Options.QuickConnectCloseDontAskAgain, OptionManager.Options.QuickConnectCloseRememberedAction) = (true, QuickConnectCloseAction.SaveToVault);
            Assert.Equal(QuickConnectCloseAction.SaveToVault, QuickConnectManager.ShowQuickConnectClosePrompt(engine, entry));
            Assert.Equal(QuickConnectCloseAction.NoAction, QuickConnectManager.ShowQuickConnectClosePrompt(engine, new Connection()));
            OptionManager.Options.QuickConnectCloseDontAskAgain = false;

            Assert.True(QuickConnectManager.SaveQuickConnectWithSeparateCredentials(engine, entry));
            Assert.Equal(engine.Connections[0].IDString, engine.Connections[1].CredentialConnectionID);
            Assert.Equal(("alice", ""), (engine.Connections[0].HostUserName, engine.Connections[1].HostUserName));

            var template = SaveLocalTemplate(engine, "Db", "$QUICK_CONNECT$");
            Assert.True(new QuickConnectService().QuickConnect(engine, new QuickConnectParameter { HostName = "db01", QuickConnectType = template.IDString }));
            Assert.Equal(template.IDString, ConnectionManager.OpenedConnections.Last().Connection.TemplateSourceID);
            Assert.False(QuickConnectManager.QuickConnect(engine, new QuickConnectParameter { HostName = "db02", QuickConnectType = Guid.NewGuid().ToString() }));
            Array.ForEach(ConnectionManager.OpenedConnections, session => ConnectionManager.CloseConnection(engine, session));   // their RDP helpers stop
        }

        [Fact]
        public void QuickConnectHandsAScreenSharingOrSSHAddressToTheSystemWhichStaysOpenUntilClosed()
        {
            var engine = Engine();

            Assert.True(QuickConnectManager.QuickConnect(engine, new QuickConnectParameter { HostName = "10.0.0.5:5901", QuickConnectType = "VNC" }));
            Assert.True(QuickConnectManager.QuickConnect(engine, new QuickConnectParameter { HostName = "fe80::1", QuickConnectType = "SSH", UserName = "alice" }));

            Assert.Equal(["vnc://10.0.0.5:5901", "ssh://alice@[fe80::1]"], AppKit.NSWorkspace.SharedWorkspace.OpenedUrls.TakeLast(2).Select(u => u.AbsoluteString));
            var sessions = ConnectionManager.OpenedConnections.TakeLast(2).ToArray();
            Assert.Equal([ConnectionType.VNC, ConnectionType.SSHShell], sessions.Select(s => s.Connection.ConnectionType));
            Array.ForEach(sessions, session => ConnectionManager.CloseConnection(engine, session));
        }

        [Fact]
        public void APlayListOpensAndClosesItsEntries()
        {
            var engine = Engine();
            var entries = new[] { "web01", "db01" }.Select(n => new Connection { Name = n, Host = n, ConnectionType = ConnectionType.RDP }).ToArray();
            Array.ForEach(entries, e => engine.SaveConnection(e, false));
            var service = new PlayListService();
            var list = new ConnectionPlayList { Name = "Morning", DataSourceID = engine.DataSource.ID.ToString(), ConnectionIDs = entries.Select(e => e.IDString).ToList() };

            Assert.True(service.SavePlayList(list));
            Assert.False(service.SavePlayList(list, false));
            service.ExecutePlayList(engine, service.GetPlayLists().Single(), OpenConnectionMode.Default);
            Assert.Equal(2, Opened(entries).Length);
            service.ClosePlayList(engine, list);
            Assert.Empty(Opened(entries));

            var other = service.ClonePlayList(engine, list, false);
            other.DataSourceID = Guid.NewGuid().ToString();
            service.ExecutePlayList(engine, other, OpenConnectionMode.Default);
            Assert.Empty(Opened(entries));

            service.SetPlayListToDefault("Morning");
            service.DeletePlayList("Morning");
            Assert.Equal(("", 0), (OptionManager.Options.DefaultPlayList, service.GetPlayLists().Length));
        }
}
}
