namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a kind of session does to open one of its sessions and after it opens or closes; a kind that does nothing there keeps these.
    /// </summary>
    public abstract class ConnectionConnectorDescriptor
    {
        public ConnectionTypeDescriptor Descriptor { get; set; }

        /// <summary>
        /// The kind's sessions are opened by this build (its connector opens them).
        /// </summary>
        public virtual bool CanOpen => false;

        /// <summary>
        /// Opens the session of an entry ready to be used (its variables applied): the open session, null when it did not open.
        /// </summary>
        public virtual Connectors.Results.ConnectionResult Open(ConnectionEngine engine, Connection connection, OpenConnectionMode openConnectionMode)
        {
            return null;
        }

        public virtual void AfterClose(Connectors.Results.ConnectionResult connectionResult)
        {
        }

        public virtual void AfterConnect(Connection connection)
        {
        }

        /// <summary>
        /// The rows of an entry's fields in its HTML overview: its kind's.
        /// </summary>
        public virtual OverviewRow[] ExportToHtml(Connection connection, HtmlExportParameters parameters)
        {
            return Descriptor.ExportToHtml(connection, parameters);
        }
    }
}
