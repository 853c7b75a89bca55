namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What a kind of session does after one of its sessions opens or closes; a kind that does nothing there keeps these.
    /// </summary>
    public abstract class ConnectionConnectorDescriptor
    {
        public ConnectionTypeDescriptor Descriptor { get; set; }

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
