namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    public class RDMSConnectionDataSource : BaseConnectionDataSource
    {
        /// <summary>
        /// The client of the server that keeps the entries.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Daldevel.Server.Client.ServerClient Client { get; } = new Daldevel.Server.Client.ServerClient();
    }
}
