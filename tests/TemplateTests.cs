using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // [G] templates and my personal credentials.
    [Collection("App state")]
    public class TemplateTests : DataFolderTests
    {
        private RemoteDesktopManager.Engine.ConnectionEngine Engine()
        {
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = new XmlConnectionDataSource { FileName = Path.Combine(folder, "Connections.xml") }, GlobalEngine = new RemoteDesktopManager.Engine.ConnectionEngine { IsGlobal = true } };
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
        }

        [Fact]
        public void MyPersonalCredentialsAreEditedAndMyPrivilegedAccountCreated()
        {
            var engine = Engine();
            TemplateManager.ClearMyPersonalCredentials(engine);

            Assert.True(TemplateManager.EditMyPersonalCredentials(engine));
            Assert.Contains("My personal credentials", File.ReadAllText(Path.Combine(FileManager.LocalApplicationDirectory, "Credentials.rdt")));
            Assert.Null(TemplateManager.CreateMyPrivilegedAccount(engine, allowNull: true));
            var account = new TemplateService().CreateMyPrivilegedAccount(engine);
            Assert.Equal((ConnectionType.Credential, BusinessResources.CredentialSourceMode_MyPrivilegedAccount), (account.ConnectionType, account.Name));

            PolicyManager.Policy.DisableMyPersonalCredentials = true;
            Assert.False(TemplateManager.EditMyPersonalCredentials(engine));
            PolicyManager.Policy.DisableMyPersonalCredentials = false;
        }
    }
}
