using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public partial class Option
    {
        /// <summary>
        /// The local templates: the user's own, kept in the options.
        /// </summary>
        [XmlIgnore]
        public SortableBindingList<Connection> Templates => templates;

        public Connection[] TemplateArray
        {
            get => templates.ToArray();
            set => MigrateAndAssignTemplates(value ?? new Connection[0]);
        }
    }
}
