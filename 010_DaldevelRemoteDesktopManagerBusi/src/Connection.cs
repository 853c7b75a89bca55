namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source (session, credential, document, folder...).
    /// </summary>
    public class Connection
    {
        public bool LocalTemplate { get; set; }
    }
}
