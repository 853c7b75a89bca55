using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The templates that the data source shares with its users, and the engine's place among the vaults.
    /// </summary>
    public abstract partial class ConnectionEngine
    {
        private readonly List<Connection> sharedTemplates = new List<Connection>();

        /// <summary>
        /// The shared templates: the system vault keeps them.
        /// </summary>
        private List<Connection> templates => GlobalEngine.sharedTemplates;

        public Connection[] Templates => templates.ToArray();

        public bool HasTemplates => templates.Count > 0;

        public void GetTemplateEngine(ref ConnectionEngine engine)
        {
            engine = SharedEngine;
        }

        public void SaveTemplate(Connection template)
        {
            template.SharedTemplate = true;
            templates.RemoveAll(t => t.ID == template.ID);
            templates.Add(template);
            if (DataSource?.Engine == this)
                DataSource.SaveConnections(this, new[] { template });   // saved with the data source's entries
        }

        public void DeleteTemplate(Connection template)
        {
            templates.RemoveAll(t => t.ID == template.ID);
            if (DataSource?.Engine == this)
                DataSource.DeleteConnections(this, new[] { template });
        }

        public void LegacyAddTemplate(Connection template)
        {
            if (templates.All(t => t.ID != template.ID))
            {
                SaveTemplate(template);
            }
        }

        public string RepositoryID { get; set; }

        /// <summary>
        /// The engine of a user's own vault.
        /// </summary>
        public bool IsUser { get; set; }

        /// <summary>
        /// The engine of the shared vault that is current (not a user vault nor the global one).
        /// </summary>
        public bool IsCurrentSharedVault => !IsUser && !IsGlobal;

    


        public ConnectionEngineSecurityProvider SecurityProvider { get; } = new ConnectionEngineSecurityProvider();
}
}
