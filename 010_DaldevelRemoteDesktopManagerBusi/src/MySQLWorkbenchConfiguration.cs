namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a MySQL Workbench session: what the program opens.
    /// </summary>
    public class MySQLWorkbenchConfiguration : BaseAddOnConfiguration<MySQLWorkbenchConfiguration>
    {
        /// <summary>
        /// A query editor, the administration of an instance, or a model.
        /// </summary>
        public enum CommandType
        {
            Query,

            Admin,

            EditModel
        }

        public CommandType Command { get; set; }

        public string ConnectionName { get; set; }

        public string InstanceName { get; set; }

        public bool IsUsingLegacyWorkbench { get; set; }

        public string ModelFileName { get; set; }

        public bool NoLogo { get; set; }

        public bool QuitWhenDone { get; set; }
    }
}
