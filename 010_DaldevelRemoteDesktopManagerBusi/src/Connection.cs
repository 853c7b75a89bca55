namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source (session, credential, document, folder...).
    /// </summary>
    public class Connection
    {
        public bool LocalTemplate { get; set; }

        public ConnectionType ConnectionType { get; set; }

        public System.Guid ID { get; set; } = System.Guid.NewGuid();

        public ConnectionMetaInformation MetaInformation { get; set; } = new ConnectionMetaInformation();

        public string Name { get; set; }

        /// <summary>
        /// The name with its variables expanded.
        /// </summary>
        public string GetNameExpanded(Managers.ConnectionEngine engine)
        {
            return Managers.VariableManager.ExpandVariables(engine, Name);
        }
    }
}
