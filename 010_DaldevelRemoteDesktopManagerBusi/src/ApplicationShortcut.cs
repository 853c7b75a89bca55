namespace Daldevel.RemoteDesktopManager.Business
{
    public class ApplicationShortcut
    {
    }
}
