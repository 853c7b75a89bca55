namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    public class RDMSConnectionDataSource : BaseConnectionDataSource
    {
    }
}
