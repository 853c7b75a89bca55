/*
 * Declares a data source kind that adds no members to BaseConnectionDataSource.
 */
namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    public class WebConnectionDataSource : BaseConnectionDataSource
    {
    }
}
