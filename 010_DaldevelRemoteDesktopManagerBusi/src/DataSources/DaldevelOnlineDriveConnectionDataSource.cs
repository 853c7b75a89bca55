/*
 * Adds nothing to BaseConnectionDataSource; its XmlInclude lets the options serialize it.
 */
namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    public class DaldevelOnlineDriveConnectionDataSource : BaseConnectionDataSource
    {
    }
}
