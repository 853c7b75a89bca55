namespace Daldevel.RemoteDesktopManager.Business
{
    public class SearchItemParameters
    {
    }
}
