namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The business side of a data source: which repository (vault) it works in.
    /// </summary>
    public class BusinessDataSourceServiceBase
    {
        public string RepositoryID { get; set; }
    }
}
