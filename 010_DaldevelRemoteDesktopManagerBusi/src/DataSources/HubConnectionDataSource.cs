namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A Hub data source; the catalogue lists its business and enterprise variants beside the plain one.
    /// </summary>
    public class HubConnectionDataSource : BaseConnectionDataSource
    {
        public HubConnectionDataSource()
        {
        }

        public HubConnectionDataSource(bool isEnterprise, bool isBusiness)
        {
            IsEnterprise = isEnterprise;
            IsBusiness = isBusiness;
        }

        public bool IsBusiness { get; set; }

        public bool IsEnterprise { get; set; }

        public override bool IsHub => true;
    }
}
